using UnityEngine;

public class DamageTest : MonoBehaviour
{
    LifeResource lr;
    public GameObject effect;
    GameObject inst;
    // Start is called before the first frame update
    void Start()
    {
        lr = GetComponent<LifeResource>();
    }

    // Update is called once per frame
    void Update()
    {
        // Each handled response is cleared at the end, so one hit is processed once.
        if(lr.responce)
        {
            if(lr.direct)
            {
                // A direct hit shrinks the y scale by one over maxHP, so a scale of 1 reaches zero
                // after maxHP hits.
                transform.localScale = transform.localScale - new Vector3(0,1.0f / GetComponent<LifeResource>().maxHP,0);
            }
            else
            {
                GetComponent<Rigidbody>().AddForce(Vector3.up * 20000f);
            }
            if(lr.HP <= 0)
            {
                // The last effect is destroyed with this object so it is not left behind.
                if (inst != null) { Destroy(inst.gameObject); }
                Destroy(gameObject);
            }
            else
            {
                inst = Instantiate(effect, transform.position, Quaternion.identity);
                inst.transform.localScale = transform.localScale * 5.0f + new Vector3(0.1f, 0.1f, 0.1f);
                // Each effect lives for 0.1 s, also when a new hit replaces inst before then.
                Destroy(inst.gameObject, 0.1f);
            }

            lr.responce = false;
        }
    }
    void Destoyer() { Destroy(inst.gameObject); }
}
