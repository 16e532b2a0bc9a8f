using UnityEngine;

public class FarFogTest : MonoBehaviour
{
    [SerializeField] private GameObject player;
    [SerializeField] private GameObject MapCenterPoint;


    [SerializeField] private float fogActivateDistance;

    [SerializeField] private float fogValue;
    [SerializeField] private float fogValueMax = 0.05f;
    float MFAD;
    // Start is called before the first frame update
    void Start()
    {
        // Turns on scene-wide fog in the render settings.
        RenderSettings.fog = true;

        MFAD = fogActivateDistance + 10f;
    }

    // Update is called once per frame
    void Update()
    {
        // This is the plain distance between the player and the map centre.
        var distance = Vector3.Distance(player.transform.position - MapCenterPoint.transform.position, Vector3.zero);

        Debug.Log("距離=" + distance.ToString());
    }
}
