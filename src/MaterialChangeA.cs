/*
 * Builds a radial menu in Start with one ring slice and one icon per materialFolder entry, and
 * runs it from the right mouse button. While the button is held, time slows, the cursor is freed
 * and the slice lying toward the cursor from screen centre is highlighted and stored in
 * selecting2. On release selecting takes that value and the entry is applied here: its model and
 * particle are shown and its mass, physics material and tag are copied over.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MaterialChangeA : MonoBehaviour
{
    /// <summary>
    /// rings, icons and materialFolder share indices, so slice i, icon i and entry i describe the
    /// same material.
    /// </summary>
    public Materials[] materialFolder;
    
    [SerializeField]
    private GameObject ringPartsPrefab;
    [SerializeField]
    private GameObject ringpartsParent;
    [SerializeField]
    private GameObject iconParent;

    private float partsSize;
    private float partsDeg;
    /// <summary>
    /// selecting is the applied entry other components read; selecting2 is only the hovered
    /// candidate until release.
    /// </summary>
    public int selecting;
    public int selecting2;

    private GameObject[] rings;
    private GameObject[] icons;

    // Start is called before the first frame update
    void Start()
    {
        //360度を表示する素材の数で割ったものをリングの1つ当たりの大きさにする
        partsSize = 1.0f / materialFolder.Length;
        // For example, 7 materials give 51.43 degrees, so the slices close the full circle.
        partsDeg = 360f / materialFolder.Length;

        //表示する数だけリングの配列を作る
        rings = new GameObject[materialFolder.Length];

        //表示する数だけアイコンの配列を作る
        icons = new GameObject[materialFolder.Length];

        for (int i = 0; i < materialFolder.Length; ++i)
        {
            //リングの生成
            GameObject ringParts = Instantiate(ringPartsPrefab, ringpartsParent.transform);

            //生成したオブジェクトをringParentの子にする
            ringParts.transform.parent = ringpartsParent.transform;
            //生成したパーツを回転させる
            ringParts.GetComponent<RectTransform>().rotation = Quaternion.Euler(new Vector3(0, 0, -partsDeg * i));
            //生成したパーツのfillAmountを変更して値分だけ表示するようにする
            ringParts.GetComponent<Image>().fillAmount = partsSize*0.999f;
            ringParts.name = "SelectArea_" + materialFolder[i].tag;
            rings[i] = ringParts;

            //アイコンの生成
            GameObject iconObj = new GameObject("Icon_" + materialFolder[i].name);

            //生成したオブジェクトをringParentの子にする
            iconObj.transform.parent = iconParent.transform;
            //アイコンにRectTransformコンポーネントを追加
            iconObj.AddComponent<RectTransform>();
            //アイコンにイメージコンポーネントを追加
            iconObj.AddComponent<Image>();

            //元となる画像を指定
            iconObj.GetComponent<RectTransform>().anchoredPosition = new Vector3(Mathf.Cos((-partsDeg * i + -partsDeg / 2f + 90f) * Mathf.Deg2Rad), Mathf.Sin((-partsDeg * i + -partsDeg / 2 + 90f) * Mathf.Deg2Rad), 0f)*250f;
            // The position set above puts icon i at radius 250 on the middle of its slice, at 90 -
            // partsDeg×(i + 0.5) degrees; with four entries icon 0 sits at 45 degrees, up and
            // right.
            iconObj.GetComponent<RectTransform>().localScale = new Vector2(1.5f,1.5f);
            iconObj.GetComponent<Image>().sprite = materialFolder[i].icon;
            icons[i] = iconObj;
        }

    }

    // Update is called once per frame
    void Update()
    {
        // On the release frame GetMouseButton is already false, so control reaches the
        // GetMouseButtonUp branch.
        if (Input.GetMouseButton(1))
        {
            // Time is slowed to one fifth while the menu is held. It returns to normal on any
            // frame the button is not held, unless time is stopped.
            Time.timeScale = 0.2f;
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
            //リングパーツ、カーソル表示デバッグコード(クリックで表示)////////////////////

            for(int i=0;i<rings.Length;++i)
            {
                // Every slice is dimmed each frame before the hovered one is brightened below.
                rings[i].SetActive(true);
                icons[i].SetActive(true);
                rings[i].GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 0.2f);
                icons[i].GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
            }

            ///////////////////////////////////////////////////////////
            Vector3 pos = Input.mousePosition;
            pos -= new Vector3(Screen.width / 2, Screen.height / 2, 0);
            pos.z = 0;
            pos = pos.normalized;
            // deg is a clockwise angle from straight up in (-360, 0): the cursor up and right at
            // 45 degrees gives -45, which with four entries falls in slice 0, matching icon 0.
            float deg = Mathf.Atan2(pos.y, pos.x) * Mathf.Rad2Deg - 90;
            if(deg>=0)
            {
                deg -= 360;
            }
            for(int i=0;i< materialFolder.Length; ++i)
            {
                // Slice i covers angles from -i×partsDeg (open end) down to -(i+1)×partsDeg
                // (closed end).
                if(deg <  i * -partsDeg&& deg >= (i+1) * -partsDeg)
                {
                    rings[i].GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 0.8f);
                    icons[i].GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

                    selecting2 = i;
                }
            }
            // Returning skips the restore block below, so slow time and the free cursor last while
            // the button is held.
            return;
        }
        //ボタンを離した時アタッチしているオブジェクトのマテリアルを変える
        else if (Input.GetMouseButtonUp(1))
        {
            selecting = selecting2;
            for (int i=0;i<materialFolder.Length;++i)
            {
                // Every model is hidden first so only the chosen entry's model stays active.
                materialFolder[i].playerModel.SetActive(false);
            }
            materialFolder[selecting].playerModel.SetActive(true);

            materialFolder[selecting].Particle.SetActive(true);
            materialFolder[selecting].Particle.GetComponent<ParticleSystem>().Play();

            GetComponent<Rigidbody>().mass = materialFolder[selecting].mass;
            GetComponent<Collider>().material = materialFolder[selecting].bounces;
            gameObject.tag = materialFolder[selecting].tag;
        }

        // A time scale of 0 (a pause or the death screen) is left as it is, with its free cursor.
        if (Time.timeScale > 0)
        {
            // This also runs on the release frame, restoring time and locking the cursor right
            // after the choice is applied.
            Time.timeScale = 1.0f;
            Cursor.visible = false;
            Cursor.lockState = CursorLockMode.Locked;
        }
        //リングパーツ、カーソル消去デバッグコード(クリックで消滅)
        for (int i = 0; i < rings.Length; ++i)
        {
            rings[i].SetActive(false);
            icons[i].SetActive(false);
        }
    }

    /// <summary>
    /// One menu entry: its sprite fills an icon, and its model, particle, mass, physics material
    /// and tag are applied on selection.
    /// </summary>
    [System.Serializable]
    public class Materials
    {
        public string name;
        //アイコンで使うスプライト
        public Sprite icon;
        //変更するマテリアル
        public Material mat;
        //それぞれの素材の重さ設定
        public float mass;
        //それぞれのバウンス設定
        public PhysicMaterial bounces;
        //それぞれのタグを保存
        public string tag;
        //リング用のパーツ
        public GameObject selectRingParts;
        public GameObject playerModel;

        /// <summary>
        /// Particle must carry a ParticleSystem, which is played after the object is activated.
        /// </summary>
        public GameObject Particle;
    }
}
