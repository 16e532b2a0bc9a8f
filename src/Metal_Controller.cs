using UnityEngine;

/// <summary>
/// WASD moves in world space by speed per frame. Inside a Magnet trigger the object is also moved
/// each physics step.
/// </summary>
public class Metal_Controller : MonoBehaviour
{

  public GameObject Metal;

  Rigidbody rb;

  public float speed;
    
  //ジャンプの強さを格納
  public float jump;

  /// <summary>
  /// Cleared only by a collision with an object tagged floor.
  /// </summary>
  bool isJumping;

  float X;
  float Y;
  float Z;

  public float Mforce;


  // Start is called before the first frame update
  void Start()
  { rb = Metal.GetComponent<Rigidbody>(); 
  }


  // Update is called once per frame

  void Update()
  {
    //ワールド座標に対して前後左右にオブジェクトを移動させる

    //前処理
    if (Input.GetKey(KeyCode.W)) 
    {
      transform.position += new Vector3(0,0,speed);
    
    }
    //後処理
    if (Input.GetKey(KeyCode.S))
    {
      transform.position += new Vector3(0,0,-speed);
    } 
    //右処理
    if (Input.GetKey(KeyCode.D))
    {
      transform.position += new Vector3(speed,0,0);
    }
   
    //左処理
    if (Input.GetKey(KeyCode.A))
    {      
      transform.position += new Vector3(-speed,0,0);
    }

    //ジャンプする処理
    if(Input.GetKeyDown(KeyCode.Space) && isJumping == false)
    {
      rb.AddForce(0,jump,0);
      isJumping = true;
    }
  }

  //床に当たった時の判定
  void OnCollisionEnter(Collision other)
  {
    //オブジェクトのタグがfloorなら，以下の処理をする
    if (other.gameObject.tag == "floor")
    {
      isJumping=false;          
    }
  }


/// <summary>
/// Each axis moves toward the magnet by its gap times Mforce. For example, a 2-unit gap with Mforce
/// 0.1 gives 0.2 units per step.
/// </summary>
private void OnTriggerStay(Collider other)
{
        //鉄まで引き寄せられようとする時の処理
        if (other.gameObject.tag == "Magnet")
        {

            //引き寄せ座標-引き寄せられている座標
            X = other.transform.position.x - Metal.transform.position.x;
            Y = other.transform.position.y - Metal.transform.position.y;
            Z = other.transform.position.z - Metal.transform.position.z;

            //差分にMforceを掛けた分だけ引き寄せる
            Metal.transform.position += new Vector3(X*Mforce, Y*Mforce, Z*Mforce);
        }
}
}
