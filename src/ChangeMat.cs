using UnityEngine;

public class ChangeMat : MonoBehaviour
{
    public Material metal;
    public Material pet;
    public Material ice;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeyCode.P) && !GetComponent<petCtrl>().pet)
        {
            GetComponent<Renderer>().material.color = pet.color;

            GetComponent<petCtrl>().metal = false;
            GetComponent<petCtrl>().pet = true;
            GetComponent<petCtrl>().bolt = false;
            GetComponent<petCtrl>().ice = false;
            // Only the P branch clears bolt and resets world gravity, which every rigidbody in the
            // scene shares.
            Physics.gravity = new Vector3(0.0f, -9.8f, 0.0f);
        }

        if (Input.GetKey(KeyCode.M) && !GetComponent<petCtrl>().metal)
        {
            GetComponent<Renderer>().material.color = metal.color;

            GetComponent<petCtrl>().metal = true;
            GetComponent<petCtrl>().pet = false;
            GetComponent<petCtrl>().ice = false;
        }

        if (Input.GetKey(KeyCode.I) && !GetComponent<petCtrl>().ice)
        {
            GetComponent<Renderer>().material.color = ice.color;

            GetComponent<petCtrl>().metal = false;
            GetComponent<petCtrl>().pet = false;
            GetComponent<petCtrl>().ice = true;
        }
    }
}
