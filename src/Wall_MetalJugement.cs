/*
 * On a collision with an object whose parent carries DestoryWall, calls HittedMetal on it. This
 * happens only when this object is tagged "METAL" and its own Rigidbody is moving faster than
 * PlayerSpeed.
 */
using UnityEngine;

public class Wall_MetalJugement : MonoBehaviour
{
    [Header("基準となる速さ")]
    [SerializeField] float PlayerSpeed;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnCollisionEnter(Collision collision)
    {
        if(collision.transform.parent != null && collision.transform.parent.gameObject.GetComponent<DestoryWall>())
        {
            if(this.gameObject.CompareTag("METAL"))
            {
                // The distance from the zero vector is the speed. Example: a velocity of (3, 0, 4)
                // gives 5.
                if(Vector3.Distance(this.GetComponent<Rigidbody>().velocity,Vector3.zero) > PlayerSpeed)
                {
                    collision.transform.parent.gameObject.GetComponent<DestoryWall>().HittedMetal();
                }
            }
        }
    }
}
