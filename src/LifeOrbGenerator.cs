/*
 * Spawns orbs in a burst at a given position. Each oagn entry adds count orbs with its own size
 * and heal score. Every orb gets a random upward push and spin.
 */
using UnityEngine;

public class LifeOrbGenerator : MonoBehaviour
{
    public OrbAndGeneratNum[] oagn;

    [SerializeField]
    private GameObject orbObj;

    [SerializeField]
    private float pow;

    [SerializeField]
    private Vector2 highLow;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void OrbGen(Vector3 position) {
        for (int i = 0; i < this.oagn.Length; i++) {
            // The total number of orbs is the sum of all counts; an entry with count 0 adds none.
            for (int j = 0; j < this.oagn[i].count; j++) {
                GameObject obj = Instantiate(this.orbObj, position, Quaternion.identity);
                obj.transform.localScale = Vector3.one * oagn[i].size;
                obj.GetComponent<LifeOrb>().getPoint = this.oagn[i].score;
                obj.GetComponent<Rigidbody>().AddForce(this.ForceDirection());
                // The torque comes from a separate ForceDirection call, so spin and push are drawn
                // independently.
                obj.GetComponent<Rigidbody>().AddTorque(this.ForceDirection());
            } 
        }
    }

    [System.Serializable]
    public class OrbAndGeneratNum {
        public int count;
        public float size;
        public int score;
    }

    public Vector3 ForceDirection() {
        Vector3 dir = Vector3.zero;
        // The integer overload gives whole degrees from 0 to 359.
        float deg = Random.Range(0, 360);
        dir.x = Mathf.Cos(deg * Mathf.Deg2Rad);
        dir.z = Mathf.Sin(deg * Mathf.Deg2Rad);
        // Adding twice the up vector to a flat unit vector tilts the push about 63 degrees above
        // horizontal. Its strength lies between pow*highLow.x and pow*highLow.y, so pow 100 with
        // highLow (0.5, 1) gives 50 to 100.
        dir = (dir.normalized + Vector3.up * 2).normalized * Random.Range(this.pow * this.highLow.x, this.pow * this.highLow.y);


        return dir;
    }
}
