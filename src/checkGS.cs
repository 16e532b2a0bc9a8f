/*
 * Shows mats[0] while an object whose root is tagged METAL, RUBBER or GLASS is touching it, and
 * mats[1] otherwise. Its local position is pinned one unit up on every frame.
 */
using UnityEngine;

public class CheckGS : MonoBehaviour
{
    bool OnOff;
    [SerializeField] Material[] mats;
    void Update()
    {
        if (OnOff)
        {
            transform.localPosition = Vector3.up * 1.0f;
            GetComponent<MeshRenderer>().material = mats[0];
        }
        else
        {
            transform.localPosition = Vector3.up * 1.0f;
            GetComponent<MeshRenderer>().material = mats[1];
        }
    }

    private void OnCollisionStay(Collision collision)
    {
        if (collision.transform.root.gameObject.tag == "METAL" ||collision.transform.root.gameObject.tag == "RUBBER" || collision.transform.root.gameObject.tag == "GLASS")
            OnOff = true;
    }

    private void OnCollisionExit(Collision collision)
    {
        // Any one tagged contact leaving clears OnOff, but another contact still touching sets it
        // again on its next stay callback.
        if(collision.transform.root.gameObject.tag == "METAL" || collision.transform.root.gameObject.tag == "RUBBER" || collision.transform.root.gameObject.tag == "GLASS")
            OnOff = false;
    }
}
