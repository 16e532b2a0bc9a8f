using UnityEngine;

/// <summary>
/// Bobs the object vertically around its start position with amplitude 5 and a period of 2π s.
/// </summary>
public class boxmove : MonoBehaviour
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
        transform.position = new Vector3(thispos.x, Mathf.Sin(Time.time) * 5 + thispos.y, thispos.z);
    }
}
