/*
 * Radial menu for switching the player's material. Start builds one ring segment and one icon for
 * each materialFolder entry. While the right mouse button is held, time slows to 0.2 and the
 * segment under the cursor's angle is highlighted. On release, that entry's model, particles,
 * mass, physic material and tag are applied to this object.
 */
using UnityEngine;
using UnityEngine.UI;


public class MaterialChange : MonoBehaviour
{
    /// <summary>
    /// Entry order sets the ring layout: entry i takes the i-th slice, going clockwise from the
    /// top.
    /// </summary>
    public Materials[] materialFolder;

    [SerializeField]
    private GameObject ringPartsPrefab;

    [SerializeField]
    private GameObject ringpartsParent;

    [SerializeField]
    private GameObject iconParent;

    float partsSize;
    float partsDeg;

    /// <summary>
    /// Keeps the last highlighted index, 0 at first, so a release with no slice hovered reapplies
    /// that entry.
    /// </summary>
    public int selecting;

    GameObject[] rings;
    GameObject[] icons;

    // Start is called before the first frame update
    void Start()
    {
        // With n entries, each slice takes a 1/n share and 360/n degrees; four entries give 0.25
        // and 90.
        this.partsSize = 1f / this.materialFolder.Length;
        this.partsDeg = 360f / this.materialFolder.Length;
        this.rings = new GameObject[this.materialFolder.Length];
        this.icons = new GameObject[this.materialFolder.Length];
        for (int i = 0; i < materialFolder.Length; i++) {
            GameObject go = Instantiate(this.ringPartsPrefab, this.ringpartsParent.transform);
            go.transform.parent = this.ringpartsParent.transform;
            // A negative z angle turns segment i clockwise by i slices.
            go.GetComponent<RectTransform>().rotation = Quaternion.Euler(new Vector3(0, 0, -this.partsDeg * i));
            // Each fill is slightly under its 1/n share.
            go.GetComponent<Image>().fillAmount = this.partsSize * 0.999f;
            go.name = "SelectArea_" + this.materialFolder[i].tag;
            this.rings[i] = go;

            GameObject icon = new GameObject("Icon_" + this.materialFolder[i].name);
            icon.transform.parent = this.iconParent.transform;
            icon.AddComponent<RectTransform>();
            icon.AddComponent<Image>();
            // Places the icon 250 units out at the middle of its slice, measured counter-clockwise
            // from the +x axis. With four entries, icon 0 sits at 45 degrees, up and to the right,
            // and icon 1 at -45.
            icon.GetComponent<RectTransform>().anchoredPosition = ((new Vector3(Mathf.Cos((-this.partsDeg*i + -this.partsDeg/2 + 90) *Mathf.Deg2Rad), Mathf.Sin((-this.partsDeg * i + -this.partsDeg / 2 + 90) * Mathf.Deg2Rad),0)) * 250);
            icon.GetComponent<RectTransform>().localScale = new Vector2(1.5f, 1.5f);
            icon.GetComponent<Image>().sprite = materialFolder[i].icon;
            this.icons[i] = icon;

        }
    }

    // Update is called once per frame
    void Update()
    {
        // Held every frame, this also frees the cursor so the mouse can aim at the ring.
        if (Input.GetMouseButton(1))
        {
            Time.timeScale = 0.2f;
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
            for (int i = 0; i < this.rings.Length; i++) {
                this.rings[i].SetActive(true);
                this.icons[i].SetActive(true);
                this.rings[i].GetComponent<Image>().color = new Color(1,1,1,0.2f);
                this.icons[i].GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
            }
            // The angle is measured from the screen centre, where the menu sits.
            Vector3 mp = Input.mousePosition - new Vector3(Screen.width / 2, Screen.height / 2, 0);
            // Depth is dropped so only the on-screen direction counts. A cursor exactly at the
            // centre gives a zero vector, angle 0, which falls in slice 0.
            mp.z = 0;
            mp = mp.normalized;

            // Atan2 is shifted by -90 so 0 points straight up. Positive results wrap down by 360,
            // so the angle falls in roughly [-360, 0) and grows more negative going clockwise.
            // With four slices, the right side gives -90 and falls in slice 0.
            float posDeg = (Mathf.Atan2(mp.y, mp.x) * Mathf.Rad2Deg) - 90;
            if (posDeg >= 0) {
                posDeg = posDeg - 360;
            }

            for (int i =0; i < this.materialFolder.Length; i++) {
                // Slice i covers (-(i+1)*partsDeg, -i*partsDeg]'s half-open form [-(i+1)*partsDeg,
                // -i*partsDeg). Straight up maps to -360, which lands in the last slice.
                if (posDeg < (i * -this.partsDeg) && posDeg >= ((i+1) * -this.partsDeg)) {
                    this.rings[i].GetComponent<Image>().color = new Color(1, 1, 1, 0.8f);
                    this.icons[i].GetComponent<Image>().color = new Color(1, 1, 1, 1);
                    this.selecting = i;
                }
            }
        }
        else {
            // On the release frame GetMouseButton is already false, so the selection is applied
            // here before the menu hides.
            if (Input.GetMouseButtonUp(1)) {
                for (int i =0; i< this.materialFolder.Length; i++) {
                    // Every model is hidden first, so only the selected one stays visible.
                    this.materialFolder[i].playerModel.SetActive(false);
                }
                this.materialFolder[this.selecting].playerModel.SetActive(true);
                this.materialFolder[this.selecting].Particle.SetActive(true);
                this.materialFolder[this.selecting].Particle.GetComponent<ParticleSystem>().Play();
                // These lines expect a Rigidbody and a Collider on this same object.
                this.GetComponent<Rigidbody>().mass = this.materialFolder[this.selecting].mass;
                this.GetComponent<Collider>().material = this.materialFolder[this.selecting].bounces;
                // The tag change is what lets tag checks elsewhere, such as GlassPress's GLASS
                // test, react to the chosen material.
                this.gameObject.tag = this.materialFolder[this.selecting].tag;
            }
            // Runs every frame without the right button, so time scale and cursor lock are forced
            // back continuously; a time scale of 0 (a pause or the death screen) is left as it is,
            // with its free cursor.
            if (Time.timeScale > 0)
            {
                Time.timeScale = 1;
                Cursor.visible = false;
                Cursor.lockState = CursorLockMode.Locked;
            }
            // The menu is hidden on every frame the button is not held.
            for (int i = 0; i < this.rings.Length; i++)
            {
                this.rings[i].SetActive(false);
                this.icons[i].SetActive(false);
            }
        }
    }

    

    [System.Serializable]
    public class Materials {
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
}
