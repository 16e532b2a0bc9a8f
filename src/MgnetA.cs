/*
 * Lets the body cling to objects tagged Magnet while the entry selected in material has the name
 * compared below. A 1-unit ray forward from the position offset by asi steers the body toward a
 * magnet ahead and lets W and S climb or descend it; a 1-unit ray straight up holds vertical speed
 * at 1 under a magnet overhead.
 */
using UnityEngine;

public class MgnetA : MonoBehaviour
{
    private Rigidbody rigidbody;
    public Vector3 asi;

    public MaterialChange material;

    // Start is called before the first frame update
    void Start()
    {
        rigidbody = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        Debug.Log(material.materialFolder[material.selecting].name);
        //磁石でないならば何もしない
        if(material.materialFolder[material.selecting].name== "鉄")
        {
            Ray ray = new Ray(transform.position + asi, transform.forward);
            Ray ray2 = new Ray(transform.position, transform.up);

            Debug.DrawRay(ray.origin, ray.direction, Color.red);
            Debug.DrawRay(ray2.origin, ray2.direction, Color.red);

            RaycastHit hit;

            //手前が鉄なら
            if (Physics.Raycast(ray, out hit, 1f))
            {
                if (hit.collider.gameObject.tag == "Magnet")
                {
                    Debug.Log("くっついた");

                    var X = hit.point.x - transform.position.x;
                    var Z = hit.point.z - transform.position.z;
                    // Horizontal velocity equals the offset to the hit point, so it eases as the
                    // body closes in: a hit 0.5 units ahead gives 0.5 per second.
                    rigidbody.velocity = new Vector3(X, rigidbody.velocity.y, Z);

                    if (Input.GetKey(KeyCode.W))
                    {
                        // Climbing moves the transform directly at 2 units per second along its up
                        // axis, on top of the rigidbody velocity.
                        transform.position += transform.up * 2 * Time.deltaTime;
                    }
                    if (Input.GetKey(KeyCode.S))
                    {
                        transform.position += transform.up * -2 * Time.deltaTime;
                        transform.position += transform.forward * 5 * Time.deltaTime;
                    }

                }
            }

            //上が鉄なら
            if (Physics.Raycast(ray2, out hit, 1f) && hit.collider.gameObject.tag == "Magnet")
            {
                Vector3 pos1 = hit.collider.gameObject.transform.position;
                Vector3 pos2 = transform.position;
                // A magnet within 1 unit overhead holds the vertical speed at 1.
                rigidbody.velocity = new Vector3(rigidbody.velocity.x, 1, rigidbody.velocity.z);
            }
        }
    }
}
