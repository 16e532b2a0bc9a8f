/*
 * Knocks the player back and calls GetUp on the drum when contact happens while DrumMove's mode is
 * 2. Contact comes from the player's collider in the trigger or from an object named "MochiHeart"
 * in a collision. Both paths share one flag, so each contact fires once until its exit.
 */
using UnityEngine;

public class DrumHit : MonoBehaviour
{
    [SerializeField]GameObject parentObj;
    [SerializeField]GameObject player;
    [SerializeField]GameObject playerCollider;
    DrumMove drumS;
    CharaCont_Manager charaConS;
    /// <summary>
    /// Cleared on a hit and set again only by an exit, so staying in contact causes no repeat
    /// knockback.
    /// </summary>
    bool once = true;


    // Start is called before the first frame update
    void Start()
    {
        drumS = parentObj.GetComponent<DrumMove>();
        charaConS = player.GetComponent<CharaCont_Manager>();
        
    }

    void OnTriggerStay(Collider other)
    {
        
        if(other.gameObject == playerCollider && drumS.mode == 2&& once)
        {
            once = false;
            var dir = (new Vector3(player.transform.position.x, transform.position.y, player.transform.position.z) - transform.position).normalized;
            if(dir== Vector3.up)
            {
                dir.x = 1;
            }
            // Setting y after normalizing adds lift. For example, a player due east gives (1, 1,
            // 0).
            dir.y = 1;
            
            StartCoroutine(charaConS.KnockBack(dir, 80, 0.4f, 2));
            if (drumS.mode==2)
            {
                drumS.GetUp();
            }    

            
        }       
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject == playerCollider)
        {
            once = true;
        }
    }

    private void OnCollisionStay(Collision collision)
    {
        
        if (collision.gameObject.name == "MochiHeart" && drumS.mode == 2&& once)
        {
            once = false;
            // The direction points toward the colliding object, but the knockback still goes to
            // the player's controller.
            var dir = (new Vector3(collision.transform.position.x, transform.position.y, collision.transform.position.z) - transform.position).normalized;
            if (dir == Vector3.up)
            {
                dir.x = 1;
            }
            dir.y = 1;

            StartCoroutine(charaConS.KnockBack(dir, 80, 0.4f, 2));
            if (drumS.mode == 2)
            {
                drumS.GetUp();
            }
        }
           
    }

    private void OnCollisionExit(Collision collision)
    {
        if (collision.gameObject.name == "MochiHeart")
        {
            once = true;
        }
    }
}
