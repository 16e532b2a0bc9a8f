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
        // Velocity is forced to 1 on x each frame, so the check below always passes.
        rigidbody.velocity = new Vector3(1, 0, 0);
        if (rigidbody.velocity.magnitude > 0.1f)
        {
            footSmoke.Play();
        }
    }
}
