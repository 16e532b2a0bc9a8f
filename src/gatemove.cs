using UnityEngine;

/// <summary>
/// The gate opens along x, up to 120, at 3 units/s once both keys have been pushed to z 130 or
/// more.
/// </summary>
public class gatemove : MonoBehaviour
{
    public GameObject key1;
    public GameObject key2;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        Transform key1Pos = key1.transform;
        Transform key2Pos = key2.transform;
        Transform gatePos = transform;

        if (key1Pos.position.z >= 130 && key2Pos.position.z >= 130 &&gatePos.position.x <= 120)
        {
            gatePos.position += new Vector3(3, 0, 0) * Time.deltaTime;
        }
    }
}
