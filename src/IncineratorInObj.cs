/*
 * Each collision with an object named exactly collectItemName destroys it and lowers the
 * incinerator's count by one, stopping at zero.
 */
using UnityEngine;

public class IncineratorInObj : MonoBehaviour
{

    [SerializeField]
    Incinerator incinerator;
    void Start()
    {



    }

    // Update is called once per frame
    void Update()
    {

    }
    public void OnCollisionEnter(Collision collision)
    {//ゴミ袋がObjに入ってきた時
        if (collision.gameObject.name == incinerator.collectItemName)
        {
            if (incinerator.collectItem > 0)
            {
                incinerator.collectItem--;
            }
            Destroy(collision.gameObject);
        }
    }
}
