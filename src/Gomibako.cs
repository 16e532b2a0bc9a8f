/*
 * Knocks this rigidbody away from Player each time its LifeResource raises responce, then clears
 * the flag so the push happens once.
 */
using UnityEngine;

public class Gomibako : MonoBehaviour
{
    LifeResource lifeResource;
    private Rigidbody rigidbody;
    [SerializeField]
    GameObject Player;

    [Header("飛ぶ強さ")]
    [SerializeField]
    private float addPower = 500;
    [Header("飛ぶ高さ")]
    [SerializeField]
    private float addPowerHeight = 1;
    [Header("飛ぶ強さ")]
    [SerializeField]
    private float addPowerRotate = 0.5f;


    // Start is called before the first frame update
    void Start()
    {
        lifeResource = GetComponent<LifeResource>();
        rigidbody = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        // パーティクルが起動したタイミングの時
        if (lifeResource.responce)
        {
            // Normalising removes distance: with addPower 500 and addPowerHeight 1, the body gets
            // 500 along the away direction, 500 up and a torque of 250 about the away axis.
            Vector3 Force = -(Player.transform.position - transform.position);
            Debug.Log(Force);
            rigidbody.AddForce(Force.normalized * addPower);
            rigidbody.AddForce(Vector3.up * addPower * addPowerHeight);
            rigidbody.AddTorque(Force.normalized * addPower * addPowerRotate);
            //responceの初期化
            lifeResource.responce = false;
        }
    }


}
