/*
 * Pushes Cotton-tagged rigidbodies that stay inside this trigger with Force_Wind on each physics
 * step.
 */
using UnityEngine;

public class WindZone : MonoBehaviour {
    public Vector3 Force_Wind;
    private Rigidbody rb_wind;

    void Start() {
    }

    void Update() {
        
    }
    void OnTriggerStay(Collider other) {
        if (other.gameObject.tag == "Cotton") {
            rb_wind = other.GetComponent<Rigidbody>();
            // Uses the default ForceMode.Force, so lighter bodies accelerate more under the same
            // wind.
            rb_wind.AddForce(Force_Wind);
        };
    }
}
