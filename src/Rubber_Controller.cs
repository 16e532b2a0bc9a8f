/*
 * Moves this object along the world axes with WASD, one speed step per frame for each held key,
 * and jumps with Space using the Rigidbody of Rubber. isJumping allows one jump, and it clears
 * only when a collision with a "floor"-tagged object begins.
 */
using UnityEngine;

public class Rubber_Controller : MonoBehaviour
{
    public GameObject Rubber;
    Rigidbody rb;

    public float speed;
    public float jump;

    bool isJumping;

    // Start is called before the first frame update
    void Start()
    {
        rb = Rubber.GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKey(KeyCode.W))
        {
            // The transform moved here belongs to this component's object, while the jump force
            // goes to Rubber's Rigidbody.
            transform.position += new Vector3(0, 0, speed);
        }
        if(Input.GetKey(KeyCode.S))
        {
            transform.position += new Vector3(0, 0, -speed);
        }
        if(Input.GetKey(KeyCode.D))
        {
            transform.position += new Vector3(speed, 0, 0);
        }
        if(Input.GetKey(KeyCode.A))
        {
            transform.position += new Vector3(-speed, 0, 0);
        }

        if(Input.GetKeyDown(KeyCode.Space) && isJumping == false)
        {
            // The force is applied once, with the default force mode, when Space is first pressed.
            rb.AddForce(0, jump, 0);
            isJumping = true;
        }
    }

    private void OnCollisionEnter(Collision other)
    {
        // Contact with objects that have any other tag leaves isJumping unchanged.
        if(other.gameObject.tag == "floor")
        {
            isJumping = false;
        }
    }
}
