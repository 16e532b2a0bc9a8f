using UnityEngine;

/// <summary>
/// Swings along x ±50 around the start position.
/// </summary>
public class swingmove : MonoBehaviour
{
    Vector3 thispos;
    // Start is called before the first frame update
    void Start()
    {
        thispos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        transform.position =
            new Vector3(Mathf.Sin(Time.time) * 50 + thispos.x, thispos.y, thispos.z);

    }
}
