/*
 * Turns a fan 60 degrees about Y each time its LifeResource raises responce, and pushes the player
 * along the fan's direction while a tagged collider stays in its trigger. The once flag stops a
 * still-raised flag from adding another 60 degrees until the current turn finishes and clears it.
 */
using UnityEngine;

public class Dalmemex_Fan : MonoBehaviour
{
    [SerializeField]
    private LifeResource lifeS;
    [SerializeField]
    private Transform centerObj;
    [SerializeField]
    private Transform vecObj;
    [SerializeField]
    private GameObject player;
    private float rot;
    private float nowRot;
    private bool isRot;
    private bool once;
    Rigidbody rb;

    void Start()
    {
        rot = transform.eulerAngles.y;
        nowRot = transform.eulerAngles.y;
        rb = player.GetComponent<Rigidbody>();
    }
    void Update()
    {
        if (lifeS.responce && !once)
        {
            once = true;
            rot += 60;
            isRot = true;
        }
        if (isRot)
        {
            // At 80 degrees per second a 60-degree turn takes 0.75 s. The target can grow past
            // 360, for example from 330 to 390, and eulerAngles wraps it.
            nowRot = Mathf.MoveTowards(nowRot, rot, Time.deltaTime * 80);
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, nowRot, transform.eulerAngles.z);
            if (nowRot >= rot)
            {
                nowRot = rot;
                transform.eulerAngles = new Vector3(transform.eulerAngles.x, rot, transform.eulerAngles.z);
                isRot = false;
                once = false;
                lifeS.responce = false;
            }
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.tag == "METAL" || other.tag == "RUBBER" || other.tag == "GLASS")
        {
            Vector3 vec = (vecObj.position - centerObj.position).normalized;
            rb.velocity = new Vector3(0,0,0);
            // The push acts on the serialized player rather than on the collider that entered. The
            // player's velocity is zeroed first, and the push is 0.5 units per call.
            player.transform.position += vec * 0.5f;
        }
    }
}
