using UnityEngine;

/// <summary>
/// Flips world gravity upward once the watched cube is tagged METAL and within 5 units.
/// </summary>
public class magnetCtrl : MonoBehaviour
{
    public GameObject cube;

    Rigidbody rb;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {        
        // Distance is checked every frame. Nothing restores gravity when the cube moves away.
        if(Vector3.Distance(cube.transform.position,this.transform.position)<5.0f)
        {
            if(cube.tag == "METAL")
            {
                metalGravity();
            }   
            else
            {
                return; 
            }
        } 
    }

    void metalGravity()
    {
        // Physics.gravity is global, so this reverses gravity for every rigidbody in the scene,
        // not just this one.
        Physics.gravity = new Vector3(0, 9.8f, 0);
    
    }


}
