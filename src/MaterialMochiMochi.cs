/*
 * Lets the player switch between METAL, RUBBER and GLASS forms in three ways: a radial ring menu
 * held on the right mouse button, the mouse wheel, or pad keys. Start builds one ring slice and
 * one icon for each materialFolder entry. While the button is held, Update slows time, shows the
 * menu and tracks the hovered slice, and on release it applies that slice. MaterialChanger swaps
 * the mesh material, physics material and tag, and turns the index into a Status. The wheel and
 * pad paths step through the Status cycle.
 */
using UnityEngine;
using Cinemachine;
using UnityEngine.UI;

public class MaterialMochiMochi : MonoBehaviour
{
    [Header("現在の素材（読み取り専用）")]
    [SerializeField] Status nowStatus;

    [Header("素材データ")]
    public Materials[] materialFolder;

    [Header("リングコマンド用オブジェクト")]
    [SerializeField] GameObject bodyParts;
    [SerializeField] GameObject ringPartsPrefab;
    [SerializeField] GameObject ringpartsParent;
    [SerializeField] GameObject iconParent;
    float partsSize;    //　各Image何割ずつ埋めるか
    float partsDeg;     //　各Image何度ずつ埋めるか

    [HideInInspector] public int selecting; //　現在選択されている変身
    [HideInInspector] GameObject[] rings;   //　生成されたリング
    [HideInInspector] GameObject[] icons;   //　生成されたアイコン

    public KeyController keyController;

    public CharaCont_Manager _characont_mag;

    /// <summary> 何秒入力を受け付けないか </summary>
    float weheelWaitTime = 0.3f;
    /// <summary> 何秒入力を受け付けないかのタイマー </summary>
    float WeheelTime;
    /// <summary>
    /// Separate gates for each scroll direction, both refilled from the one shared WeheelTime
    /// timer.
    /// </summary>
    bool canWheelUp = false, canWheelDown = false;

    void Start()
    {
        // With 3 materials, partsSize is 0.333 and partsDeg is 120. partsDeg comes from integer
        // division, so 7 materials give 51 rather than 51.43, and an empty materialFolder throws
        // here.
        partsSize = 1.0f / materialFolder.Length;
        partsDeg = 360 / materialFolder.Length;
        rings = new GameObject[materialFolder.Length];
        icons = new GameObject[materialFolder.Length];

        for (int i = 0; i < materialFolder.Length; i++)
        {
            //　リング生成
            var g = Instantiate(ringPartsPrefab, ringpartsParent.transform);
            g.transform.parent = ringpartsParent.transform.transform;
            // Slice i is rotated clockwise by i times partsDeg. The fill of 0.999 of a slice
            // leaves adjacent slices just short of touching.
            g.GetComponent<RectTransform>().rotation = Quaternion.Euler(new Vector3(0, 0, -partsDeg * i));
            g.GetComponent<Image>().fillAmount = partsSize * 0.999f;
            g.name = "SelectArea_" + materialFolder[i].tag;
            rings[i] = g;

            //　アイコン生成
            var gObj = new GameObject("Icon_" + materialFolder[i].name);   //　ゲームオブジェクトを生成
            gObj.transform.parent = iconParent.transform;
            gObj.AddComponent<RectTransform>();                            //　RectTransformを追加
            gObj.AddComponent<Image>();                                    //　Imageを追加
            // Each icon sits 250 units from the centre, in the middle of its slice, with angles
            // stepping clockwise. With 3 materials, icon 0 is at -60 + 90 = 30 degrees, which is
            // up and to the right.
            gObj.GetComponent<RectTransform>().anchoredPosition = new Vector3(Mathf.Cos((-partsDeg * i + -partsDeg / 2 + 90) * Mathf.Deg2Rad), Mathf.Sin((-partsDeg * i + -partsDeg / 2 + 90) * Mathf.Deg2Rad), 0) * 250;      //　位置を設定
            gObj.GetComponent<RectTransform>().localScale = new Vector2(1.5f, 1.5f);                //　大きさを設定
            // Icons start fully transparent; Update raises their alpha whenever the menu is shown.
            gObj.GetComponent<Image>().color = new Color(1, 1, 1, 0);                      //　色を設定
            gObj.GetComponent<Image>().sprite = materialFolder[i].icon;                    //　アイコン画像を設定
            icons[i] = gObj;
        }
    }

    void Update()
    {
        // Pad input below is checked only when this list is non-empty.
        string[] joy = Input.GetJoystickNames();

        // Nothing runs while time is paused or before the manager reports isStart. The form also
        // cannot change while flag_Glass or flag_Rubber is set.
        if (Time.timeScale != 0 && _characont_mag.isStart)
        {
            var cCont = this.GetComponent<CharaCont_Manager>();
            if (!cCont.flag_Glass && !cCont.flag_Rubber)
            {
                MouseWeheelMaterialChanger();

                //　パッドが繋がれていたら有効にする
                if (joy.Length != 0)
                {
                    PadMaterialChanger();
                }


                //右クリックを押している間
                if (Input.GetMouseButton(1))
                {
                    // Time runs at one fifth of normal speed while the menu is held; the other
                    // branch puts it back to 1.
                    Time.timeScale = 0.2f;

                    //　マウスカーソルの表示/非表示
                    Cursor.visible = true;
                    Cursor.lockState = CursorLockMode.None;

                    //　表示
                    for (int i = 0; i < rings.Length; i++)
                    {
                        rings[i].SetActive(true);
                        icons[i].SetActive(true);

                        rings[i].GetComponent<Image>().color = new Color(1, 1, 1, 0.2f);
                        icons[i].GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
                    }

                    //　選択機能
                    var dir = (Input.mousePosition - new Vector3(Screen.width / 2, Screen.height / 2, 0)); //　画面中央からのマウスの方向を取る
                    dir.z = 0;
                    dir = dir.normalized;   //　正規化（マウスベクトルを長さ1にする）
                    var deg = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg - 90; //　度数に変換 atan2(y , x) * Rad2Deg
                    if (deg >= 0) deg -= 360;

                    //　どのリングマークがカーソルに当たっているために呼ばれているか
                    for (int i = 0; i < materialFolder.Length; i++)
                    {
                        // Slice i owns angles from -(i+1) times partsDeg up to, but not including,
                        // -i times partsDeg. With 3 slices, -90 falls in slice 0's range [-120,
                        // -0). The hovered slice is highlighted and its index is stored in
                        // selecting.
                        if (deg < i * -partsDeg && deg >= (i + 1) * -partsDeg)
                        {
                            rings[i].GetComponent<Image>().color = new Color(1, 1, 1, 0.8f);
                            icons[i].GetComponent<Image>().color = new Color(1, 1, 1, 1);
                            selecting = i;
                        }
                    }
                }
                else
                {
                    //右クリックを話したなら
                    if (Input.GetMouseButtonUp(1))
                    {
                        Debug.Log("mc");
                        // Applies the last hovered slice. selecting keeps its old value, 0 at
                        // first, if the cursor never entered a slice.
                        MaterialChanger(selecting);
                    }

                    // This branch runs on every frame the button is up, so the time scale, cursor
                    // lock and hidden menu are applied again each frame.
                    Time.timeScale = 1;
                    //　マウスカーソルの表示/非表示
                    Cursor.visible = false;
                    Cursor.lockState = CursorLockMode.Locked;

                    //　非表示
                    for (int i = 0; i < rings.Length; i++)
                    {
                        rings[i].SetActive(false);
                        icons[i].SetActive(false);
                    }
                }


            }
        }
    }

    public void MaterialChanger(int selectNum)
    {
        // The particle is optional; it is activated and played only when one is assigned.
        if (materialFolder[selectNum].Particle)
        {
            materialFolder[selectNum].Particle.SetActive(true);
            materialFolder[selectNum].Particle.GetComponent<ParticleSystem>().Play();
        }
        bodyParts.GetComponent<SkinnedMeshRenderer>().material = materialFolder[selectNum].mat;
        GetComponent<Collider>().material = materialFolder[selectNum].bounces;
        gameObject.tag = materialFolder[selectNum].tag;


        // Index 0 becomes METAL, 1 becomes RUBBER and 2 becomes GLASS, so materialFolder must
        // follow the Status order for the wheel and pad cycles to pick the right entry.
        nowStatus = (Status)selectNum;
    }

    /// <summary> マウスホイールで変身を切り替える </summary>
    public void MouseWeheelMaterialChanger()
    {
        float wheelMove = Input.GetAxis("Mouse ScrollWheel");
        // Scales the raw scroll by 12. A reading of 0.1 becomes 1.2, which passes the threshold of
        // 1 below.
        wheelMove += wheelMove * 11;

        //入力受付開始
        if (!canWheelUp)
        {
            WeheelTime += Time.deltaTime;
            if (WeheelTime >= weheelWaitTime)
            {
                WeheelTime = weheelWaitTime;
                canWheelUp = true;
            }
        }
        if (!canWheelDown)
        {
            WeheelTime += Time.deltaTime;
            if (WeheelTime >= weheelWaitTime)
            {
                WeheelTime = weheelWaitTime;
                canWheelDown = true;
            }
        }

        // Scrolling up steps METAL to RUBBER to GLASS and back to METAL; scrolling down goes the
        // reverse way. After a step, the same direction is locked until the timer refills, while
        // the opposite direction opens at once.
        if (wheelMove > 1 && canWheelUp)
        {
            if (nowStatus == Status.METAL)
            {
                MaterialChanger((int)Status.RUBBER);
                nowStatus = Status.RUBBER;
            }
            else if (nowStatus == Status.RUBBER)
            {
                MaterialChanger((int)Status.GLASS);
                nowStatus = Status.GLASS;
            }
            else if (nowStatus == Status.GLASS)
            {
                MaterialChanger((int)Status.METAL);
                nowStatus = Status.METAL;
            }
            canWheelUp = false;
            if (!canWheelDown) canWheelDown = true;
            WeheelTime = 0;
        }
        else if (wheelMove < -1 && canWheelDown)
        {
            if (nowStatus == Status.METAL)
            {
                MaterialChanger((int)Status.GLASS);
                nowStatus = Status.GLASS;
            }
            else if (nowStatus == Status.RUBBER)
            {
                MaterialChanger((int)Status.METAL);
                nowStatus = Status.METAL;
            }
            else if (nowStatus == Status.GLASS)
            {
                MaterialChanger((int)Status.RUBBER);
                nowStatus = Status.RUBBER;
            }
            WeheelTime = 0;
            canWheelDown = false;
            if (!canWheelUp) canWheelUp = true;
        }
    }



    public void PadMaterialChanger()
    {
        // Follows the same cycle as the wheel but with no delay. It steps once on every frame
        // these KeyController calls report true.
        if (keyController.NextModeKeyDown())
        {
            if (nowStatus == Status.METAL)
            {
                MaterialChanger((int)Status.RUBBER);
                nowStatus = Status.RUBBER;
            }
            else if (nowStatus == Status.RUBBER)
            {
                MaterialChanger((int)Status.GLASS);
                nowStatus = Status.GLASS;
            }
            else if (nowStatus == Status.GLASS)
            {
                MaterialChanger((int)Status.METAL);
                nowStatus = Status.METAL;
            }
        }
        else if (keyController.BackModeKeyDown())
        {
            if (nowStatus == Status.METAL)
            {
                MaterialChanger((int)Status.GLASS);
                nowStatus = Status.GLASS;
            }
            else if (nowStatus == Status.RUBBER)
            {
                MaterialChanger((int)Status.METAL);
                nowStatus = Status.METAL;
            }
            else if (nowStatus == Status.GLASS)
            {
                MaterialChanger((int)Status.RUBBER);
                nowStatus = Status.RUBBER;
            }
        }
    }


    /// <summary> 素材データ </summary>
    [System.Serializable]
    public class Materials
    {
        [Header("素材名")]
        public string name;
        [Header("リングコマンド用アイコン")]
        public Sprite icon;
        [Header("キャラクターマテリアル")]
        public Material mat;
        [Header("Rigidbodyの重さ")]
        public float mass;
        [Header("キャラクターのPhysicsMaterial")]
        public PhysicMaterial bounces;
        [Header("Tagになる文字列")]
        public string tag;
        [Header("変身時のパーティクル")]
        public GameObject Particle;
    }
    /// <summary>
    /// These values double as materialFolder indices when MaterialChanger casts the selected index.
    /// </summary>
    enum Status
    {
        METAL = 0,
        RUBBER = 1,
        GLASS = 2,
    }
}
