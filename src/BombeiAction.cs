/*
 * Turns a LifeResource response into an explosion. Once lr.responce is set, Update runs MegaBomb,
 * which sphere-casts around this object and hits every LifeResource it finds. It then runs
 * PartsBurst, which clears the flag, flings each part with physics and removes this component, so
 * the blast happens only once.
 */
using UnityEngine;

public class BombeiAction : MonoBehaviour
{
    public GameObject[] parts;
    public LifeResource lr;
    public LayerMask mask;
    public float pow;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (lr.responce)
        {
            MegaBomb();
            PartsBurst();
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        // Draws the 20-unit radius that MegaBomb uses, centred on this object.
        Gizmos.DrawWireSphere(transform.position + Vector3.down * 0,20);
    }

    public RaycastHit[] SphereColliderGetter(Vector3 position, float radius, float distance)
    {
        // The ray points down. With the distance of 0 that MegaBomb passes, the sphere does not
        // travel, so hits come from around the start position, filtered by mask.
        return Physics.SphereCastAll(new Ray(position,Vector3.down),radius, distance, mask);
    }

    /// <summary>
    /// メガボンバー
    /// </summary>
    public void MegaBomb()
    {
        RaycastHit[] hits = SphereColliderGetter(transform.position,20,0);

        string hitLog = "Bombei";
        for (int i = 0; i < hits.Length; i++)
        {
            // Every hit gets Attacked(false) before any hit gets Unlock(), because the two calls
            // run in separate passes over the same array.
            if (hits[i].transform.gameObject.GetComponent<LifeResource>())
                hits[i].transform.gameObject.GetComponent<LifeResource>().Attacked(false);
            hitLog += "/" + hits[i].transform.gameObject.name;
        }
        for (int i = 0; i < hits.Length; i++)
        {
            if (hits[i].transform.gameObject.GetComponent<LifeResource>())
                hits[i].transform.gameObject.GetComponent<LifeResource>().Unlock();
         }

        Debug.Log(hitLog);
    }

    /// <summary>
    /// 計算式
    /// </summary>
    public void PartsBurst()
    {
        lr.responce = false;
        for (int i = 0; i < parts.Length; i++)
        {
            // The direction points away from the centre with a random 1 to 4 added to each axis,
            // since integer Random.Range excludes 5. After normalising, y is replaced with 1 or 2,
            // so every part is thrown upward as well as outward.
            Vector3 normalVe = ((parts[i].transform.position - transform.position) + new Vector3(Random.Range(1,5), Random.Range(1, 5), Random.Range(1, 5))).normalized;
            normalVe.y = Random.Range(1, 3);
            parts[i].AddComponent<Rigidbody>().AddForce(normalVe * pow);
            parts[i].AddComponent<BombeiPartsDelete>();
        }
        // Removes only this component; the object and its parts stay until BombeiPartsDelete
        // removes them.
        Destroy(this);
    }

}
