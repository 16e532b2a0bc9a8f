/*
 * Builds a radial selection ring in the UI at start, with one slice and one icon for each
 * materialFolder entry. While right mouse is held, it slows time to 0.2, frees the cursor, and
 * stores the slice under the cursor angle in selecting2. On release it commits that index to
 * selecting and applies the entry's model, particle, mass, physic material, and tag to this
 * object. Player_Manager reads selecting and the tag to choose its behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class RingComand_Manager : MonoBehaviour
{
    
    [System.Serializable]
    public class Materials
    {
        // 属性の名前
        public string name;

        public Sprite icon;

        // テクスチャ
        public Material mat;

        // 重さ
        public float mass;

        public PhysicMaterial bounces;

        // タグ
        public string tag;

        // リングパーツ
        public GameObject selectRingParts;

        public GameObject playerModel;

        public GameObject Particle;
    }

    // リングコマンドの数（インスペクター設定、最低2個）
    public Materials[] materialFolder;

    // リングパーツのプレハブ
    [SerializeField]
    GameObject ringPartsPrefab;
    // リングパーツの親オブジェクト
    [SerializeField]
    GameObject ringpartsParent;
    // リングのアイコンの親オブジェクト
    [SerializeField]
    GameObject iconParent;

    // リングパーツの大きさパーセント
    float partsSize;
    // partsの角度
    float partsDeg;

    // 今選択しているパーツ
    public int selecting;
    public int selecting2;
    
    // 作ったプレハブ達（親子つける）
    GameObject[] rings;
    // 作ったアイコン達
    GameObject[] icons;

    // 右クリックリングがでているか
    public bool OnRingObj;

    // 行動制限スクリプト
    private ScaleChange_Manager scalechange_mag;

    // Start is called before the first frame update
    void Start()
    {
        scalechange_mag=GetComponent<ScaleChange_Manager>();

        // リングパーツの大きさ決定
        partsSize = 1.0f/materialFolder.Length;

        // partsの角度取得
        partsDeg = 360f / materialFolder.Length;

        // プレハブを入れる配列の作成
        rings = new GameObject[materialFolder.Length];
        icons = new GameObject[materialFolder.Length];

        for (int i = 0; i < materialFolder.Length; i++)
        {
            // リングパーツを生成
            var ringParts = Instantiate(ringPartsPrefab, ringpartsParent.transform);
            ringParts.transform.parent = ringpartsParent.transform;
            // リングパーツの長さを設定してオブジェクトの名前も指定

            // 回転
            ringParts.GetComponent<RectTransform>().rotation = Quaternion.Euler(new Vector3(0, 0, -partsDeg * i));
            // parts横幅
            ringParts.GetComponent<Image>().fillAmount = partsSize * 0.999f;

            ringParts.name = "SelectArea_" + materialFolder[i].tag;
            
            // 配列にpartsを入れる
            rings[i] = ringParts;

            //アイコン作成
            var icon = new GameObject("Icon_" + materialFolder[i].name);
            // 親を設定
            icon.transform.parent = iconParent.transform;
                    
            // コンポーネント たす
            icon.AddComponent<RectTransform>();
            icon.AddComponent<Image>();
            // 座標
            icon.GetComponent<RectTransform>().anchoredPosition = new Vector3(Mathf.Cos((-partsDeg * i + -partsDeg/2 + 90) * Mathf.Deg2Rad),Mathf.Sin((-partsDeg * i + -partsDeg/2 + 90) * Mathf.Deg2Rad),0.0f) * 250.0f;

            // 大きさ
            icon.GetComponent<RectTransform>().localScale = new Vector2(1.5f,1.5f);
            // 画像
            icon.GetComponent<Image>().sprite = materialFolder[i].icon;

            icons[i] = icon;

        }
    }

    // Update is called once per frame
    void Update()
    {
        // リングコマンドを開く
        if (Input.GetMouseButton(1))
        {
            OnRingObj = true;

            Time.timeScale = 0.2f;

            // カーソルのロック解除
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
            
            // リングパーツのトランスポランシー設定
            for (int i = 0; i < materialFolder.Length; i++)
            {
                rings[i].SetActive(true);
                icons[i].SetActive(true);

                rings[i].GetComponent<Image>().color = new Color(1,1,1,0.2f);
                icons[i].GetComponent<Image>().color = new Color(1,1,1,0.5f);
            }
            

            // マウスの値を中央が0になるようにする
            var mousePos = Input.mousePosition - new Vector3(Screen.width/2, Screen.height/2, 0.0f);
            mousePos.z = 0;
            // ベクトル正規化
            mousePos = mousePos.normalized;
            // ベクトル角度
            float deg = Mathf.Atan2(mousePos.y, mousePos.x) * Mathf.Rad2Deg - 90.0f;
            // なぜかマイナスに伸びるから
            if(deg >= 0){deg = deg - 360.0f;}

            // どのパーツがカーソルが当たってるか
            for (int i = 0; i < materialFolder.Length; i++)
            {
                if(deg < i * -partsDeg && deg >= (i+1) * -partsDeg)
                {
                    rings[i].GetComponent<Image>().color = new Color(1,1,1,0.8f);
                    icons[i].GetComponent<Image>().color = new Color(1,1,1,1);
                    
                    // If no slice matches, selecting2 keeps its previous value.
                    selecting2 = i;
                }
            }
            // Returning here skips the time reset and hiding below, so the ring stays visible and
            // slowed while the button is held.
            return;
        }
        else if(Input.GetMouseButtonUp(1))
        {
                        
            // The highlighted slice is committed only on release.
            selecting = selecting2;

            OnRingObj = false;

            // マテリアルの配列分回す
            for (int i = 0; i < materialFolder.Length; i++)
            {
                // プレイヤーモデルを非アクティブにする（全部）
                materialFolder[i].playerModel.SetActive(false);
            }

            // 素材が選ばれている分、プレイヤーのモデルをアクティブ化して、プレイヤーのモデルの素材を選ばれたものにする
            materialFolder[selecting].playerModel.SetActive(true);
           

            //選ばれた素材のパーティクルをONにする
            materialFolder[selecting].Particle.SetActive(true);
            materialFolder[selecting].Particle.GetComponent<ParticleSystem>().Play();


            // Mass, physic material, and tag all come from the same entry. The tag drives
            // Player_Manager's METAL and RUBBER checks.
            GetComponent<Rigidbody>().mass = materialFolder[selecting].mass;

            // 選ばれた素材のPhysicMaterial
            GetComponent<Collider>().material = materialFolder[selecting].bounces;

            // 選ばれた素材のタグ
            gameObject.tag = materialFolder[selecting].tag;
        }

        // ゲームを通常スロー
        // A time scale of 0 (a pause or the death screen) is left as it is, with its free cursor.
        if (Time.timeScale > 0)
        {
            // This runs on every frame the ring is not held, including right after release.
            Time.timeScale = 1f;

            // カーソル制御
            Cursor.visible = false;
            Cursor.lockState = CursorLockMode.Locked;
        }


        // ループ
        for (int i = 0; i < rings.Length; i++)
        {
            rings[i].SetActive(false);
            icons[i].SetActive(false);
        }
    }
}
