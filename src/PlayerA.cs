using UnityEngine;

/// <summary>
/// Moves by changing the transform directly, turns with the mouse, and adds a jump force with no
/// check for being on the ground.
/// </summary>
public class PlayerA : MonoBehaviour
{
    public float speed = 5;
    public int jumpPawer = 100;
    private Rigidbody rigidbody;
    private float rotate;

    // Start is called before the first frame update
    void Start()
    {
        rigidbody = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        PlayerMove();
    }

    //プレイヤー移動
    private void PlayerMove()
    {
        //左右の移動
        var X = Input.GetAxis("Horizontal") * speed;
        //前後の移動
        var Z = Input.GetAxis("Vertical") * speed;

        //キーに入力した方向へ移動
        transform.position += transform.forward * Z * Time.deltaTime;
        // Changing position directly skips the physics engine, so walls are only resolved after
        // the body has already moved into them.
        transform.position += transform.right * X * Time.deltaTime;

        //回転(マウス)
        rotate = Input.GetAxis("Mouse X");
        Vector3 v = transform.eulerAngles;
        // The raw mouse delta is added each frame with no frame-time scaling, so turning speed
        // depends on the mouse, not the frame rate.
        v.y += rotate;
        transform.eulerAngles = v;

        //ジャンプ
        if (Input.GetKeyDown(KeyCode.Space))
        {
            rigidbody.AddForce(transform.up * jumpPawer);
        }
    }
}
