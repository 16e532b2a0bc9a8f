/*
 * Builds a radial UI ring with one slice and one icon for each materialFolder entry, and switches
 * the player between those materials with the right mouse button. Holding the button slows time to
 * 0.2, shows the ring and stores the slice under the mouse direction (measured from screen centre)
 * in selecting2. Releasing the button copies that index into selecting and applies the entry's
 * model, particle, mass, physic material and tag. Other components read selecting to find the
 * active model. When the button is up, the ring is hidden and normal time and a locked cursor
 * return, unless time is paused at 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class RingComand_Manager1 : MonoBehaviour
{

    /// <summary>
    /// Array order sets the slice order, going clockwise from the top. Each entry's tag is assigned
    /// to gameObject.tag, so it must be a tag defined in the project.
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

    public int selecting;
    /// <summary>
    /// The hovered slice while the button is held. It keeps its last value when the mouse is over
    /// no slice, and that value is applied on release.
    /// </summary>
    public int selecting2;

    private GameObject[] rings;
    private GameObject[] icons;

    public bool OnRingObj=false;

    private ScaleChange_Manager scalechange_mag;

    // Start is called before the first frame update
    void Start()
    {
        scalechange_mag = GetComponent<ScaleChange_Manager>();

        // Each slice gets 1/n of the circle, e.g. 51.43 degrees for 7 materials.
        partsSize = 1f / materialFolder.Length;
        // Slice i is rotated by -partsDeg*i, so slices go clockwise. Each is filled to 0.999 of
        // its share, e.g. 0.1427 for 7 materials.
        partsDeg = 360f / materialFolder.Length;
        rings = new GameObject[materialFolder.Length];
        icons = new GameObject[materialFolder.Length];

        for(int i=0;i< materialFolder.Length;i++)
        {
            GameObject ringParts = Instantiate(ringPartsPrefab, ringpartsParent.transform);
            // 親子関係を維持したままローカルポジションを反映する
            ringParts.transform.parent = ringpartsParent.transform;
            // UIの角度を予めずらしておく
            ringParts.GetComponent<RectTransform>().rotation = Quaternion.Euler(new Vector3(0, 0, -partsDeg * i));
            // UIの表示角度を設定する
            ringParts.GetComponent<Image>().fillAmount = partsSize * 0.999f;

            ringParts.name = "SelectArea_" + materialFolder[i].tag;

            rings[i] = ringParts;

            #region ・Icon表示
            //Iconオブジェクトを作成
            GameObject Icon = new GameObject("Icon_"+materialFolder[i].name);
            Icon.transform.parent = iconParent.transform;
            Icon.AddComponent<RectTransform>();
            Icon.AddComponent<Image>();

            // Places the icon at radius 250, in the middle of its slice, measured clockwise from
            // the top. With 4 materials, slice 0 sits at 45 degrees, giving about (177, 177).
            Icon.GetComponent<RectTransform>().anchoredPosition = new Vector3(Mathf.Cos((-partsDeg * i + -partsDeg / 2+90) * Mathf.Deg2Rad), Mathf.Sin((-partsDeg * i + -partsDeg / 2+90) * Mathf.Deg2Rad), 0) * 250;
            Icon.GetComponent<RectTransform>().localScale = new Vector2(1.5f, 1.5f);
            Icon.GetComponent<Image>().sprite = materialFolder[i].icon;

            icons[i] = Icon;

        }

           #endregion
    }

    // Update is called once per frame
    void Update()
    {
        #region ●マウス右クリック押しているとき
        if (Input.GetMouseButton(1))
        {
            OnRingObj = true;

            // Slow motion while choosing; Update itself still runs every frame.
            Time.timeScale = 0.2f;

            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;

            for (int i = 0; i < rings.Length; i++)
            {
               
                
                rings[i].SetActive(true);
                icons[i].SetActive(true);
             

                rings[i].GetComponent<Image>().color = new Color(1, 1, 1, 0.2f);
                icons[i].GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
            }
                

            // Only the direction from screen centre matters, so the offset is flattened and
            // normalized.
            Vector3 mousePos = Input.mousePosition - new Vector3(Screen.width / 2, Screen.height / 2, 0);
            mousePos.z = 0;
            mousePos = mousePos.normalized;

            // Subtracting 90 measures the angle from straight up; the correction below keeps it in
            // (-360, 0), with clockwise angles more negative.
            float atan2 = Mathf.Atan2(mousePos.y, mousePos.x) * Mathf.Rad2Deg-90;
            //マウス角度の補正
            if (atan2 >= 0)
            {
                atan2 -= 360; 
            }
            
            // Slice i takes angles from -(i+1)*partsDeg up to but not including -i*partsDeg. With
            // 4 materials, a mouse to the right (-90) picks slice 0, and straight up (0, corrected
            // to -360) picks the last slice.
            for(int i = 0; i < materialFolder.Length; i++)
            {

                // Slice i covers (-(i+1)*partsDeg, -i*partsDeg].
                if (atan2 < (i*-partsDeg) && atan2 >= (i + 1) * -partsDeg)
                {
                    rings[i].GetComponent<Image>().color = new Color(1, 1, 1, 0.8f);
                    icons[i].GetComponent<Image>().color = new Color(1, 1, 1, 1f);
                    selecting2 = i;
                }
            }

            // Returning skips the release and hide blocks, so the ring stays visible and time
            // stays slowed.
            return;
        }

        #endregion


        #region ●マウス右クリック押した後
        if(Input.GetMouseButtonUp(1))
        {
           

            selecting = selecting2;

            //選択したタグに変更
            for(int i=0;i<materialFolder.Length;i++)
            {
                // All models are hidden first, so only the selected one stays active.
                materialFolder[i].playerModel.SetActive(false);
            }

            materialFolder[selecting].playerModel.SetActive(true);

            #region 素材切り替え処理
           
           
           // The particle is switched on and played; nothing in this class switches it off.
           materialFolder[selecting].Particle.SetActive(true);
            materialFolder[selecting].Particle.GetComponent<ParticleSystem>().Play();

          

            GetComponent<Rigidbody>().mass = materialFolder[selecting].mass;
            GetComponent<Collider>().material = materialFolder[selecting].bounces;
            // The tag drives the METAL, RUBBER and GLASS checks in Player_Manager1,
            // ScaleChange_Manager and WarpPoint.
            gameObject.tag = materialFolder[selecting].tag;

     

            #endregion

           

        }
        #endregion

        #region ●マウス右クリック押してないとき
        {
            // A time scale of 0 (a pause or the death screen) is left as it is, with its free cursor.
            if (Time.timeScale > 0)
            {
                // The release block doesn't return, so on the release frame this also restores
                // speed 1 and hides the ring.
                Time.timeScale = 1;
                Cursor.visible = false;
                Cursor.lockState = CursorLockMode.Locked;
            }
            //非表示に
            for (int i = 0; i < rings.Length; i++)
            {
                rings[i].SetActive(false);
                icons[i].SetActive(false);
            }
        }
        #endregion
    }

    #region 素材クラス
    [System.Serializable]
    public class Materials
    {
        public string name;
        public Sprite icon;

        public Material mat;
        public float mass;
        public PhysicMaterial bounces;
        public string tag;

        public GameObject selectRingParts;
        public GameObject playerModel;
        public GameObject Particle;
    }
    #endregion
}
