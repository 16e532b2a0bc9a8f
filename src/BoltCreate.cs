using UnityEngine;

/// <summary>
/// Spawns sphere every coolDown seconds, using the starting coolDown as the interval.
/// </summary>
public class BoltCreate : MonoBehaviour
{
    public GameObject sphere;
    public float coolDown;
    float saveCoolDown;
    // Start is called before the first frame update
    void Start()
    {
        saveCoolDown = coolDown;
    }

    // Update is called once per frame
    void Update()
    {
        coolDown -= Time.deltaTime;
        if(coolDown <= 0)
        {
            Instantiate(sphere,transform.position,Quaternion.Euler(Vector3.zero));
            // Adds the interval instead of resetting, so leftover time carries over and the
            // average rate holds.
            coolDown += saveCoolDown;
        }
    }
}
