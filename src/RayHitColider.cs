using UnityEngine;


/// <summary>
/// Once hit is set, it stays set for one frame, then unlock clears it the following frame. A hit
/// set on every frame therefore reads true only every other frame.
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
        if(unlock)
        {
            hit = false;
        }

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
