/*
 * Spawns a plate 1.75 units below the player.
 */
using UnityEngine;

public class IcePlateMake : MonoBehaviour
{
    public GameObject plate;
    public GameObject player;

    public void MakePlate() {
        GameObject o = Instantiate(plate, this.player.transform.position - new Vector3(0, 1.75f,0), Quaternion.Euler(90, 0, Random.Range(0,2) * 30));
        // The integer overload of Random.Range gives a whole size from 175 to 224; the rotation
        // above is likewise 0 or 30 degrees.
        float size = Random.Range(175, 225);
        o.transform.localScale = new Vector3(size, size, 5);
    }

}
