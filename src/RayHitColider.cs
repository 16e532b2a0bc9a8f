using UnityEngine;


/// <summary>
/// hit is set by CameraRay while its ray rests on this collider and cleared once the ray leaves;
/// unlock only mirrors it.
/// </summary>
public class RayHitColider : MonoBehaviour
{
    public bool hit;
    public bool unlock;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(hit)
        {
            unlock = true;
        }
        else
        {
            unlock = false;
        }
    }
}
