using UnityEngine;

/// <summary>
/// Same bob as boxmove but with cosine, so it starts at the top (+5) and runs a quarter cycle out
/// of phase.
/// </summary>
public class boxmove2 : MonoBehaviour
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
            new Vector3(thispos.x, Mathf.Cos(Time.time) * 5 + thispos.y, thispos.z);
    }

}
