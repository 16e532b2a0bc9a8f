/*
 * Sets the parent's rigidbody mass and a jump flag from the tagged volumes this trigger overlaps.
 * Inside RUBBER or GLASS, mass becomes 10000 and inMatel is set. Staying in METAL sets mass to 1,
 * and leaving METAL sets it back to 10000. Outside RUBBER and GLASS, canJump is always true.
 */
using UnityEngine;

public class NetBox : MonoBehaviour
{
    Rigidbody rb;
    [SerializeField] GameObject parenta;
    public bool canJump = true, inMatel;
    public LayerMask mask;
    void Start()
    {
        rb = parenta.GetComponent<Rigidbody>();
    }

    void Update()
    {
        if (inMatel)
        {
            RaycastHit hit;
            // The half extents of 0.5 make a 1 unit cube, swept 7 units downward and hitting only
            // mask layers.
            if (Physics.BoxCast(transform.position, Vector3.one * 0.5f, Vector3.down, out hit, Quaternion.identity, 7, mask))
            {
                canJump = true;
                Debug.Log("CanJump");
            }
            else
            {
                canJump = false;
                Debug.Log("NotJump");
            }
        }
        else
        {
            canJump = true;
        }
    }

    void OnTriggerStay(Collider col)
    {
        if (col.gameObject.tag == "METAL")
        {
            rb.mass = 1;
        }
        else if (col.gameObject.tag == "RUBBER" || col.gameObject.tag == "GLASS")
        {
            rb.mass = 10000;
            inMatel = true;
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == "METAL")
        {
            rb.mass = 10000;
        }
        else if (col.gameObject.tag == "RUBBER" || col.gameObject.tag == "GLASS")
        {
            rb.mass = 10000;
            inMatel = false;
        }
    }
}
