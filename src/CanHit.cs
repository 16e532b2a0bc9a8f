/*
 * While parentObj's CanMove reports mode 2, the player's collider staying in this trigger, or an
 * object named "MochiHeart" staying in contact, starts the player's KnockBack coroutine pushing
 * away from this object and upward, then calls GetUp. One once flag serves both paths, so a single
 * knockback fires until that contact ends. Start must cache both components before contact
 * callbacks use them.
 */
using UnityEngine;

public class CanHit : MonoBehaviour
{
    //&#x8A08;&#x7B97;&#x7528;&#x306E;&#x30AA;&#x30D6;&#x30B8;&#x30A7;&#x30AF;&#x30C8;
    [SerializeField]
    GameObject parentObj;
    //&#x30DE;&#x30B7;&#x30E5;&#x30DE;&#x30ED;&#x30F3;&#x306B;&#x4ED8;&#x3051;&#x3089;&#x308C;&#x3066;&#x3044;&#x308B;&#x30B3;&#x30E9;&#x30A4;&#x30C0;&#x30FC;&#x3001;&#x3082;&#x3057;&#x304F;&#x306F;&#x3001;&#x305D;&#x306E;&#x89AA;
    [SerializeField]
    GameObject player;
    [SerializeField]
    GameObject playerCollider;
    private CanMove canS;
    /// <summary>
    /// Shared by trigger and collision paths; cleared by the first knockback and set back by either
    /// exit callback.
    /// </summary>
    private bool once = true;
    private CharaCont_Manager charaConS;

    void Start()
    {
        canS = parentObj.GetComponent<CanMove>();
        charaConS = player.GetComponent<CharaCont_Manager>();
    }

    void OnTriggerStay(Collider other)
    {
        if (other.gameObject == playerCollider)
        {
            if(canS.mode == 2 && once == true)
            {
                once = false;
                //&#x5411;&#x304D;&#x3092;&#x8A08;&#x7B97;
                Vector3 dir = new Vector3(player.transform.position.x, this.transform.position.y, player.transform.position.z) - this.transform.position;
                dir = dir.normalized;
                if(dir == Vector3.up)
                {
                    dir.x = 1;
                }
                // E.g. player offset (3,0,4) normalizes to (0.6,0,0.8), giving (0.6,1,0.8); a
                // player straight above normalizes to zero, giving a pure upward push.
                dir.y = 1;
                //&#x30CE;&#x30C3;&#x30AF;&#x30D0;&#x30C3;&#x30AF;&#x72B6;&#x614B;&#x306B;&#x3059;&#x308B;
                StartCoroutine(charaConS.KnockBack(dir, 80, 0.4f, 2));
                if (canS.mode == 2)
                {
                    canS.GetUp();
                }
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject == playerCollider)
        {
            // Also re-arms the MochiHeart path, since the flag is shared.
            once = true;
        }
    }

    void OnCollisionStay(Collision collision)
    {
        // Matched by object name rather than by a serialized reference.
        if (collision.gameObject.name == "MochiHeart")
        {
            if(canS.mode == 2 && once == true)
            {
                once = false;
                //&#x5411;&#x304D;&#x3092;&#x8A08;&#x7B97;
                Vector3 dir = new Vector3(collision.transform.position.x, this.transform.position.y, collision.transform.position.z) - this.transform.position;
                dir = dir.normalized;
                if(dir == Vector3.up)
                {
                    dir.x = 1;
                }
                dir.y = 1;
                //&#x30CE;&#x30C3;&#x30AF;&#x30D0;&#x30C3;&#x30AF;&#x72B6;&#x614B;&#x306B;&#x3059;&#x308B;
                StartCoroutine(charaConS.KnockBack(dir, 80, 0.4f, 2));
                if (canS.mode == 2)
                {
                    canS.GetUp();
                }
            }
        }
    }

    void OnCollisionExit(Collision collision)
    {
        if (collision.gameObject.name == "MochiHeart")
        {
            once = true;
        }
    }
}
