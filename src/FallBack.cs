/*
 * While on is set, teleports the player to target whenever the player drops below this object's
 * height, turning the player's CharaCont_Manager off for the move and back on right after. waNeji
 * turns on on and also sets target.
 */
using UnityEngine;

public class FallBack : MonoBehaviour
{
    public bool on;
    [SerializeField] private GameObject player;
    public Vector3 target;

    // Update is called once per frame
    void Update()
    {
        if(on)
        {
            if(player.transform.position.y < transform.position.y)
            {
                player.GetComponent<CharaCont_Manager>().enabled = false;
                player.transform.position = target;
                player.GetComponent<CharaCont_Manager>().enabled = true;
            }
        }
    }
}
