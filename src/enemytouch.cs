using UnityEngine;

/// <summary>
/// Empty component; it has no Start or Update behaviour of its own.
/// </summary>
public class enemytouch : MonoBehaviour {

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
