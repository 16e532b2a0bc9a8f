/*
 * Moves this object on the world X and Z axes with WASD by speed each frame, and makes the Cotton
 * object's Rigidbody jump on Space. A new jump is allowed only after touching a floor-tagged
 * object.
 */
using UnityEngine;

public class Cotton_Controller : MonoBehaviour
{
    //たべもの
    public GameObject Cotton;

    Rigidbody rb;

    public float speed;

    //ジャンプの強さを格納
    public float jump;

    bool isJumping;

    // Start is called before the first frame update
    void Start()
    {
        rb = Cotton.GetComponent<Rigidbody>();
    }

    // Update is called once per frame

    void Update()
    {
        //ワールド座標に対して前後左右にオブジェクトを移動させる

        //前処理
        if (Input.GetKey(KeyCode.W))
        {
            // The step is not scaled by Time.deltaTime, so distance per second follows the frame
            // rate.
            transform.position += new Vector3(0, 0, speed);

        }
        //後処理
        if (Input.GetKey(KeyCode.S))
        {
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
            // Uses the default force mode, applied once, so jump height depends on jump and the
            // body's mass.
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
            // Landing on a floor-tagged object is the only thing that re-enables the jump.
            isJumping = false;
        }
    }
}
