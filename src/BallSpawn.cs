/*
 * Spawns copies of a ball prefab at a fixed point on a timer and hands each copy the player
 * reference through its BallMove component.
 */
using UnityEngine;

public class BallSpawn : MonoBehaviour
{
    [SerializeField]
    private GameObject ball;
    [SerializeField]
    private GameObject ballPos;
    [SerializeField]
    private float interval;
    [SerializeField]
    private GameObject player;

    void Start()
    {
        InvokeRepeating("SpawnBall", 3.0f, interval);
    }

    void Update()
    {

    }

    private void SpawnBall()
    {
        GameObject cloneBall = Instantiate(ball, ballPos.transform.position, Quaternion.identity);
        cloneBall.GetComponent<BallMove>().player = player;
    }

}
