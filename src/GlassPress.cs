/*
 * Each frame, box-casts from this object along direction for up to length units and calls
 * GlassSkill on every hit tagged GLASS whose PlayerMove flag_Glass is still false.
 */
using UnityEngine;

public class GlassPress : MonoBehaviour
{

    [SerializeField]
    private Vector3 halfSize;

    [SerializeField]
    private Vector3 direction;

    [SerializeField]
    private float length;

    [SerializeField]
    private LayerMask mask;


    // Start is called before the first frame update
    void Start()
    {
        
    }



    // Update is called once per frame
    void Update()
    {
        RaycastHit[] hit = this.BoxColliderGetter(this.halfSize, this.direction, this.length);
        string log = "昇降機判定：";
        for (int i =0; i < hit.Length; i++) {
            log = log + hit[i].transform.gameObject.name + " /";
            if (hit[i].transform.gameObject.CompareTag("GLASS")) {
                // Skipping objects whose flag_Glass is already true stops GlassSkill from being
                // called again each frame while that flag stays set.
                if (!hit[i].transform.gameObject.GetComponent<PlayerMove>().flag_Glass)
                {
                    hit[i].transform.gameObject.GetComponent<PlayerMove>().GlassSkill();
                }
            }
        }

    }


    // レンジを視覚化
    void OnDrawGizmos() {
        Gizmos.DrawWireCube((transform.position + this.direction * this.length), this.halfSize);
    }

    public RaycastHit[] BoxColliderGetter(Vector3 HalfSize, Vector3 Direction, float Length) {
        // BoxCastAll takes half extents, so halving halfSize here makes halfSize the full box
        // size, the same size the gizmo draws.
        return Physics.BoxCastAll(transform.position, HalfSize / 2, Direction, Quaternion.identity, Length, this.mask);
    }
}
