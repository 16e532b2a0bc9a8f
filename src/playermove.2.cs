using UnityEngine;

/// <summary>
/// Movement by WASD forces; E holds a headbutt that lunges forward and then recovers.
/// </summary>
public class playermove : MonoBehaviour
{
    public float force = 20;
    Rigidbody rb;

    public float zutukiTime = 0;         //頭突きをしている時間
    public int zutukiFlag = 0;           //頭突きをしているかどうか 

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKey("w"))
        {
            rb.AddForce(new Vector3(0, 0, force));
        }

        if(Input.GetKey("s"))
        {
            rb.AddForce(new Vector3(0, 0, -force));
        }

        if (Input.GetKey("a"))
        {
            rb.AddForce(new Vector3(-force, 0, 0));
        }

        if (Input.GetKey("d"))
        {
            rb.AddForce(new Vector3(force, 0, 0));
        }

        if (Input.GetKey("e") && zutukiFlag == 0)
        {
            // Holding E ramps forward force and pitch with time, capped after 1 s, when recovery
            // begins.
            zutukiTime += 1 * Time.deltaTime;
            rb.AddForce(new Vector3(0, force, force * zutukiTime));
            transform.Rotate(new Vector3(3 * zutukiTime, 0, 0));

            if (zutukiTime >= 1)
            {
                zutukiFlag = 1;
            }
        }

        // Releasing E early starts recovery from the time charged so far.
        if (Input.GetKeyUp("e"))
        {
            zutukiFlag = 1;
        }

        if (zutukiFlag == 1)
        {
            // Recovery winds zutukiTime back to 0, reversing the pitch and pulling back with
            // -40·t.
            zutukiTime -= 1 * Time.deltaTime;
            rb.AddForce(new Vector3(0, -force/2, -40 *zutukiTime));
            transform.Rotate(new Vector3(-3 * zutukiTime, 0, 0));

            if (zutukiTime <= 0)
            {
                zutukiFlag = 0;
            }
        }
    }
}
