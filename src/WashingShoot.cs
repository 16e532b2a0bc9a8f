/*
 * When a tagged collider enters the trigger, holds the player at the body and spins it about Z for
 * two seconds. Shoot then fires the player out toward vecObj.
 */
using UnityEngine;

public class WashingShoot : MonoBehaviour
{
    [SerializeField]
    private GameObject body;
    [SerializeField]
    private GameObject vecObj;
    [SerializeField]
    private GameObject player;
    private Rigidbody playerRb;
    private Vector3 rot;
    private bool isIn;
    void Start()
    {
        playerRb = player.GetComponent<Rigidbody>();
        rot = vecObj.transform.eulerAngles;
    }

    void FixedUpdate()
    {
        if (isIn)
        {
            player.transform.position = body.transform.position;
            // Spins 10 degrees per physics step, which is 500 degrees per second at 0.02 s. rot
            // restarts from vecObj's angles for each hold because Shoot reads them again.
            rot.z -= 10;
            player.transform.eulerAngles = rot;
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        //四角の中に入ったら
        if(!isIn && (other.tag == "METAL" || other.tag == "GLASS" || other.tag == "RUBBER"))
        {
            isIn = true;
            // An entry while the player is already held schedules no second Shoot.
            Invoke("Shoot", 2f);
        }
    }

    private void Shoot()
    {
        isIn = false;
        rot = vecObj.transform.eulerAngles;
        rot.x = 0;
        player.transform.eulerAngles = rot;
        rot = vecObj.transform.eulerAngles;
        Vector3 vec = vecObj.transform.position - body.transform.position;
        // The impulse is 25 times the body-to-vecObj offset, so an offset 2 units long gives an
        // impulse of 50.
        playerRb.AddForce(vec * 25, ForceMode.Impulse);
    }
}
