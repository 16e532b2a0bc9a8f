/*
 * Drives the Ice object with WASD and Space. The transform moves speed units per frame on the
 * world axes, and jumping is blocked until a collision with a floor-tagged object.
 */
using UnityEngine;

public class Ice_Controller : MonoBehaviour
{
    //たべもの
    public GameObject Ice;

    Rigidbody rb;

    public float speed;

    //ジャンプの強さを格納
    public float jump;

    bool isJumping;

    // Start is called before the first frame update
    void Start()
    {
        rb = Ice.GetComponent<Rigidbody>();
    }

    // Update is called once per frame

    void Update()
    {
        //ワールド座標に対して前後左右にオブジェクトを移動させる

        //前処理
        if (Input.GetKey(KeyCode.W))
        {
            transform.position += new Vector3(0, 0, speed);

        }

        //後処理
        if (Input.GetKey(KeyCode.S))
        {
           // Holding W and S together cancels out, because each key adds its own offset.
           transform.position += new Vector3(0, 0, -speed);
        }
        //右処理
        if (Input.GetKey(KeyCode.D))
        {
            transform.position += new Vector3(speed, 0, 0);
        }

        //左処理
        if (Input.GetKey(KeyCode.A))
        {
            transform.position += new Vector3(-speed, 0, 0);
        }

        //ジャンプする処理
        if (Input.GetKeyDown(KeyCode.Space) && isJumping == false)
        {
            // Allows one jump per floor contact: isJumping is set here and cleared only in
            // OnCollisionEnter.
            rb.AddForce(0, jump, 0);
            isJumping = true;

        }


    }


    //床に当たった時の判定
    void OnCollisionEnter(Collision other)
    {
        //オブジェクトのタグがfloorなら，以下の処理をする
        if (other.gameObject.tag == "floor")
        {
            isJumping = false;
        }
    }
}
