using UnityEngine;

public class ParticleTest : MonoBehaviour
{
    [SerializeField] private ParticleSystem ps;
    [SerializeField] private Rigidbody rb;
    
    float emissionRate;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Emission grows with speed, three particles per second per unit of speed, capped at 300
        // (reached at 100 units/s).
        emissionRate = Mathf.Min(rb.velocity.magnitude*3, 300.0f);
        var emission = ps.emission;
        emission.rateOverTimeMultiplier = emissionRate;
    }
}
