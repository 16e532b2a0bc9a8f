using UnityEngine;

/// <summary>
/// Toggle button: a player hit sets the tag that drives the target gate between x 75 and 105.
/// </summary>
public class buttonmove : MonoBehaviour
{
    public GameObject target;
    public int i = 0;
    public Material mat1;
    public Material mat2;
    // Start is called before the first frame update
    void Start()
    {

    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            // Hits alternate: the first gives mat1, the next mat2, and i starts over.
            i++;
            if (i == 1)
            {
                gameObject.GetComponent<Renderer>().material = mat1;
                gameObject.tag = "mat1";
            }

            if (i == 2)
            {
                gameObject.GetComponent<Renderer>().material = mat2;
                gameObject.tag = "mat2";
                i = 0;
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        Transform gatePos = target.transform;

        // The bounds are checked before each step, so the gate can overshoot by one frame's 3
        // units per second.
        if (gatePos.position.x <= 105 && gameObject.tag == "mat1")
        {
            gatePos.position += new Vector3(3, 0, 0) * Time.deltaTime;
        }
        if (gatePos.position.x >= 75 && gameObject.tag == "mat2")
        {
            gatePos.position += new Vector3(-3, 0, 0) * Time.deltaTime;
        }
    }
}
