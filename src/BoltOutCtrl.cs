using UnityEngine;

public class BoltOutCtrl : MonoBehaviour
{
    public GameObject metal;
    public GameObject target;

    public Material bolt;


    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnCollisionEnter(Collision collision)
    {
        // The comparison is case-sensitive, so only objects tagged lowercase "metal" trigger it.
        if(collision.gameObject.tag=="metal")
        if(metal.GetComponent<petCtrl>().bolt)
        {
            Destroy(target);
                // The bolt is used up here, so the target is only removed once for each bolt the
                // metal object is holding.
                metal.GetComponent<petCtrl>().bolt = false;
                GetComponent<Renderer>().material.color = bolt.color;
        }
    }
}
