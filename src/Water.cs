using UnityEngine;

public class Water : MonoBehaviour
{
    public float upSpeed=1.0f;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerStay(Collider other)
    {
        // Only bodies tagged ICE or RUBBER float. Their vertical speed is replaced, not added to,
        // so they rise at a steady upSpeed.
        if(other.gameObject.tag == "ICE"||other.gameObject.tag=="RUBBER")
        {
            // A tagged object without a Rigidbody would fail here.
            Vector3 vel = other.gameObject.GetComponent<Rigidbody>().velocity;
            vel.y = upSpeed;
            other.gameObject.GetComponent<Rigidbody>().velocity = vel;
        }
    }
}
