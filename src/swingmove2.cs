using UnityEngine;

/// <summary>
/// Cosine version of swingmove: it starts at +50, a quarter cycle out of phase.
/// </summary>
public class swingmove2 : MonoBehaviour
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
            new Vector3(Mathf.Cos(Time.time) * 50 + thispos.x, thispos.y, thispos.z);
    }
}
