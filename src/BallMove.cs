/*
 * Sends a ball along a curved route, spins it so it looks like it rolls, and destroys this object
 * when the route ends.
 */
using UnityEngine;
using DG.Tweening;

public class BallMove : MonoBehaviour
{
    [SerializeField]
    private GameObject ball;
    [SerializeField]
    private Transform[] routes = new Transform[5];
    public GameObject player;
    Vector3 prePos;


    void Start()
    {
        prePos = ball.transform.position;
        // Points 0 to 8 are visited in order over 10 seconds, easing in and out.
        ball.transform.DOPath(
            new Vector3[]{routes[0].position,
                routes[1].position,
                routes[2].position,
                routes[3].position,
                routes[4].position,
                routes[5].position,
                routes[6].position,
                routes[7].position,
                routes[8].position
            },10, PathType.CatmullRom).SetEase(Ease.InOutQuad).OnComplete(()=> {
                Destroy(this.gameObject);
            }
            );
    }

    void Update()
    {
        // The spin is -5 degrees about local X per unit moved, so moving 0.2 units turns the ball
        // -1 degree.
        ball.transform.Rotate(new Vector3(-Vector3.Distance(prePos, ball.transform.position) * 5, 0, 0), Space.Self);
        prePos = ball.transform.position;
    }
}
