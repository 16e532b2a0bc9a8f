using UnityEngine;

public class MoveCharacter : MonoBehaviour
{
    public float speed = 3.0f;
    public float jump = 100.0f;

    private float moveX;
    private float moveZ;

    private Rigidbody rb;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        moveX = Input.GetAxis("Horizontal") * speed;
        moveZ = Input.GetAxis("Vertical") * speed;

        if (Input.GetKeyDown("space"))
        {
            rb.AddForce(new Vector3(0, jump, 0));
        }
    }

    private void FixedUpdate()
    {
        // Input is read in Update and applied here each physics step; vertical velocity is kept,
        // so the jump and gravity act.
        rb.velocity = new Vector3(moveX, rb.velocity.y, moveZ);
    }
}
