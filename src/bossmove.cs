/*
 * Pushes the boss toward the target in the horizontal plane once the target's z reaches 140. When
 * waitTime runs out, a single force of size force is applied along the normalized XZ direction,
 * and the next push comes 120 frames later.
 */
using UnityEngine;

public class bossmove : MonoBehaviour
{
    public float force = 80;
    Rigidbody rb;
    public int waitTime;
    public GameObject target;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        Transform playerPos = target.transform;
        Transform bossPos = transform;
        if(playerPos.position.z >= 140)
        {
            float distanceX = playerPos.position.x - bossPos.position.x;
            float distanceZ = playerPos.position.z - bossPos.position.z;

            // Counts frames, not seconds, and only while the target is past z 140. A starting
            // waitTime of 0 gives a push on the first qualifying frame.
            waitTime--;
            // Normalizing keeps the push the same size at any distance; y is zeroed so the boss is
            // never pushed up or down.
            Vector3 dir = new Vector3(distanceX, 0, distanceZ).normalized;
            if (waitTime <= 0)
            {
                waitTime = 120;
                rb.AddForce(dir * force);
            }
        }
    }

}
