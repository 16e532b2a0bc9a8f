/*
 * Plays the foot smoke particles on every frame the rigidbody moves faster than 0.1 units per
 * second.
 */
using UnityEngine;

public class foot_Smoke : MonoBehaviour
{
    private Rigidbody rigidbody;

    public ParticleSystem footSmoke;

    void Start()
    {
        rigidbody = GetComponent<Rigidbody>();
    }

    void Update()
    {
        if (rigidbody.velocity.magnitude > 0.1f)
        {
            footSmoke.Play();
        }
    }
}
