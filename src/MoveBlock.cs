using UnityEngine;

public class MoveBlock : MonoBehaviour
{
    private Rigidbody rigidbody;
    public Vector3 dis;

    // Start is called before the first frame update
    void Start()
    {
        rigidbody = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {

        // The velocity follows a sine wave, so the block goes back and forth around its start
        // position with a period of about 2π seconds.
        rigidbody.velocity = dis*Mathf.Sin(Time.time);
        Debug.Log(Time.time);
    }
}
