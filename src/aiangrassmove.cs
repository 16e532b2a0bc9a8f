using UnityEngine;

/// <summary>
/// Empty placeholder behaviour.
/// </summary>
public class aiangrassmove : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
