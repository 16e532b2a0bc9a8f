using UnityEngine;

/// <summary>
/// Only caches the Rigidbody. It does no work each frame.
/// </summary>
public class Jump : MonoBehaviour
{
    private Rigidbody rigidbody;
    // Start is called before the first frame update
    void Start()
    {
        rigidbody = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
