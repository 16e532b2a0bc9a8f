using UnityEngine;

/// <summary>
/// Holds a flag and has no behaviour.
/// </summary>
public class GizmoTest : MonoBehaviour
{
    public bool a;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
