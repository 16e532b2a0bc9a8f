using UnityEngine;

public class EnemyManager : MonoBehaviour
{
    public int Hp=1;
    private Rigidbody rigidbody;
    // Start is called before the first frame update
    void Start()
    {
        rigidbody = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        // Destroy runs at the end of the frame, so Hp can go below zero from several contacts
        // first.
        if (Hp <= 0)
        {
            Destroy(gameObject);
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Only a body whose pivot is level with or above this enemy costs one hit point, so
        // contact from below or the side does no damage.
        if(collision.gameObject.transform.position.y >= transform.position.y)
        {
            Hp--;
        }
    }
}
