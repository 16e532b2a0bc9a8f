using UnityEngine;

public class FogScript : MonoBehaviour
{
    [SerializeField] private GameObject player;
    [SerializeField] private GameObject MapCenterPoint;
    [SerializeField] private float FogComeOutDist;
    [SerializeField] private float AdjFogValue;


    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        var distance = Vector3.Distance(player.transform.position - MapCenterPoint.transform.position, Vector3.zero);

        // Density rises linearly past FogComeOutDist: distance 120, threshold 100 and AdjFogValue
        // 0.001 give 0.02. Inside the threshold the last density stays.
        if (distance > FogComeOutDist) RenderSettings.fogDensity = ((distance - FogComeOutDist) * AdjFogValue);
    }
}
