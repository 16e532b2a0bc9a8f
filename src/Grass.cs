using UnityEngine;

/// <summary>
/// Grass that scatters healing orbs once when hit by the object named MochiBreak.
/// </summary>
public class Grass : MonoBehaviour
{//●イニシャルスパーツ
    //オーブ(小)
    [Header("引数:回復オーブ(小)")]
    public GameObject LifeOrb;
    //散開力
    [Header("引数:オーブ散開力")]
    public float Power = 4;

    //●フィールド変数
    //草の位置
    Vector3 GrassPosi;

    //●フラグ
    //オーブ発生フラグ
    [Header("オーブ未発生フラグ")]
    public bool GlassFlag = true;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    //●関数  
    //草破壊メソッド
    private void OnTriggerEnter(Collider other)
    {
        if (GlassFlag == true && other.name == "MochiBreak")
        {
            GrassPosi = transform.position;

            // 20 orbs spawn within ±3 units in x and z at grass height. Each gets an upward force
            // between Power and 10 and a sideways force within ±Power.
            for (int i = 0; i < 20; i++)
            {
                GameObject RanOrb
               = Instantiate(LifeOrb, new Vector3(Random.Range(GrassPosi.x - 3, GrassPosi.x + 3),
               GrassPosi.y, Random.Range(GrassPosi.z - 3, GrassPosi.z + 3)), Quaternion.identity);
                Rigidbody RanOrbRigidbody = RanOrb.GetComponent<Rigidbody>();
                RanOrbRigidbody.AddForce(Random.Range(-Power, Power), Random.Range(Power, 10), Random.Range(-Power, Power));
            }
            // The flag is cleared so the grass drops orbs only once.
            GlassFlag = false;
        }
    }

}
