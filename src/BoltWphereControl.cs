/*
 * Animates a shrinking, pulsing orb. Each child sphere's scale grows at speed and drops back by 2
 * once it reaches mainSize + 1, while the root object shrinks by 1/time per second and is
 * destroyed once its x scale reaches 0.1.
 */
using UnityEngine;

public class BoltWphereControl : MonoBehaviour
{
    [SerializeField]
    private GameObject[] sphere;
    [SerializeField]
    private float speed;
    [SerializeField]
    private float mainSize;
    [SerializeField]
    private float time;
    /// <summary>
    /// Holds three entries, so sphere is expected to have at most three elements.
    /// </summary>
    float[] size = new float[3];
    // Start is called before the first frame update
    void Start()
    {
        for(int i = 0;i < sphere.Length;i++)
        {
            // Starting sizes are staggered by 0.5, so the pulses are out of step: with mainSize 2
            // they start at 1, 1.5 and 2.
            size[i] = mainSize - 1 + 0.5f * i;
        }
    }

    // Update is called once per frame
    void Update()
    {
        for(int i = 0;i < sphere.Length;i++)
        {
            size[i] += 1f * speed * Time.deltaTime;
            if(size[i] >= mainSize + 1)
            {
                size[i] -= 2;
            }
            sphere[i].transform.localScale = Vector3.one * size[i];
        }
        // For example, with time 4 and a starting scale of 1, the x scale reaches 0.1 after about
        // 3.6 seconds.
        transform.localScale -= Vector3.one * (1/time) * Time.deltaTime;
        if(transform.localScale.x <= 0.1f)
        {
            Destroy(this.gameObject);
        }
    }
}
