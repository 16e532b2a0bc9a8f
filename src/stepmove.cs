using UnityEngine;

/// <summary>
/// Lowers the step while the player collides with it, down to y 96.5.
/// </summary>
public class stepmove : MonoBehaviour
{
    public GameObject step;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    private void OnCollisionStay(Collision collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            Transform stepPos = step.transform;

            if (stepPos.position.y >= 96.5)
            {
                stepPos.position += new Vector3(0, -1, 0) * Time.deltaTime;
            }
        }
    }
}
