using UnityEngine;
using DG.Tweening;

/// <summary>
/// Bullet that is aimed at the player once at spawn, then flies straight and is destroyed on any
/// collision.
/// </summary>
public class BirdBullet : MonoBehaviour
{
    [SerializeField] public float speed = 1.0f;
    public GameObject player;

    // Start is called before the first frame update
    void Start()
    {
        // The bullet does not home: it keeps the heading it was given at start.
        gameObject.transform.LookAt(player.transform);
    }

    // Update is called once per frame
    void Update()
    {
        this.transform.position += this.transform.forward * speed * Time.deltaTime;
    }

    void OnCollisionEnter(Collision collision)
    {
        GameObject.Destroy(this.gameObject);
    }
}
