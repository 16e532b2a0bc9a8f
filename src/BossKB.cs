/*
 * Each frame, sweeps a box along direction and starts a knockback on ccm for every hit that is the
 * matel or heart object. The box starts at center offset by this object's position and travels for
 * distance. The check runs every frame, so a target that stays inside the box starts a new
 * knockback coroutine on each frame.
 */
using UnityEngine;

public class BossKB : MonoBehaviour
{
    [SerializeField]
    private GameObject matel;
    [SerializeField]
    private GameObject heart;
    [SerializeField]
    private CharaCont_Manager ccm;
    [SerializeField]
    private float pow;
    [SerializeField]
    private Vector3 center;
    [SerializeField]
    private Vector3 halfSize;
    [SerializeField]
    private Vector3 direction;
    [SerializeField]
    private float distance;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The box is rotated by this object's local Euler angles, but center and direction are
        // used as given, in world axes.
        RaycastHit[] hits = Physics.BoxCastAll(center + transform.position,halfSize,direction,
        Quaternion.Euler(transform.localEulerAngles),distance);
        for(var i = 0;i < hits.Length;i++)
        {
            if(hits[i].transform != null)
            {
                if(hits[i].transform.gameObject == matel || hits[i].transform.gameObject == heart)
                {
                    
                    // Direction points from this object toward the hit object, away from it.
                    Vector3 dir = (hits[i].transform.position - transform.position).normalized;
                    StartCoroutine(ccm.KnockBack(dir,pow,2f,2f));
                }
            }
        }
    }
    private void OnDrawGizmos() 
    {
        Gizmos.color = Color.red;

        Gizmos.matrix = Matrix4x4.TRS(Vector3.zero,transform.rotation,Vector3.one);

        // Draws the box at the midpoint of the sweep, at full size, which is twice halfSize.
        Gizmos.DrawWireCube(center + transform.position + direction * (distance / 2),halfSize * 2);
    }
}
