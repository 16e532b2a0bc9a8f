/*
 * Each frame, shows viewObj only while the player is inside a vertical cylinder set up from this
 * transform.
 */
using UnityEngine;

public class MessageArea : MonoBehaviour
{
    public bool inArea;

    public GameObject player;

    [SerializeField]
    private GameObject viewObj;

    [Header("動作範囲"),HideInInspector,SerializeField]
    private Vector3 center;

    [SerializeField]
    private float height;

    [SerializeField]
    private float radius;

    // Start is called before the first frame update
    void Start()
    {
        // The cylinder is captured once at Start, so later moves or rescales are ignored.
        this.center = this.transform.position;
        this.height = this.transform.localScale.y;
        this.radius = this.transform.localScale.z;
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 target = this.player.transform.position;
        this.inArea = false;
        // Height is a tolerance on each side of the centre. With scale (1, 2, 3), a player 1.5
        // above and 2.9 away horizontally is inside.
        if ((Mathf.Abs(target.y - this.center.y) < this.height) && (Vector3.Distance(new Vector3(target.x,0,target.z), new Vector3(this.center.x,0,this.center.z)) < this.radius)) {
            this.inArea = true;
        }

        this.viewObj.SetActive(this.inArea);

    }
}
