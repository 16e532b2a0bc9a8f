using UnityEngine;

/// <summary>
/// Empty behaviour; OncolliderEnter is not a Unity message name, so it is never called by the
/// engine.
/// </summary>
public class SteelNet : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    void OncolliderEnter(Collision collision)
    {
        if (collision.gameObject.name == "MochiBreak")
        {

        }
    }
    // Update is called once per frame
    void Update()
    {

    }
}
