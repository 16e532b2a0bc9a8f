using UnityEngine;

public class AreaMovePipeCameraCOntrol : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Keeps the camera at a fixed offset from its parent every frame, ignoring parent
        // rotation.
        transform.position = transform.parent.position + new Vector3(100,50,-60);
    }
}
