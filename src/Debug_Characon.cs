/*
 * Moves a CharacterController relative to a camera, with jumping and a double-tap flight toggle.
 * Each frame builds a velocity from the input axes along the x and z parts of the camera's right
 * and forward, sets or keeps the vertical part from the ground, jump and flight state, subtracts
 * gravity, and moves by that velocity times the frame time.
 */
using UnityEngine;

public class Debug_Characon : MonoBehaviour
{
    private Vector3 MoveDirection = Vector3.zero;
    [SerializeField,Header("重力")]
    private float Gravity = 20.0f;
    [SerializeField,HideInInspector]
    private float H;
    [SerializeField,HideInInspector]
    private float V;
    [SerializeField,Header("移動速度")]
    private float Speed;
    [SerializeField,Header("ジャンプ速度")]
    private float jumpSpeed;
    [SerializeField,Header("シーン内メインカメラ_CharaCont")]
    private GameObject Cam;
    [Header("空中にいる時間")]
    private float flyingTime;
    [Header("飛ぶこと可能")]
    public bool isFlying;

    public CharacterController _characont;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        H = Input.GetAxis("Horizontal");
        V = Input.GetAxis("Vertical");

        Vector3 camForward = Cam.transform.TransformDirection(Vector3.forward);
        Vector3 camRight = Cam.transform.TransformDirection(Vector3.right);

        MoveDirection.x = Input.GetAxis("Horizontal") * camRight.x + Input.GetAxis("Vertical") * camForward.x;
        MoveDirection.z = Input.GetAxis("Horizontal") * camRight.z + Input.GetAxis("Vertical") * camForward.z;

        MoveDirection.x *= Speed;
        MoveDirection.z *= Speed;

        if (_characont.isGrounded)
        {
            isFlying = false;
            MoveDirection.y = 0;
            if (Input.GetKeyDown(KeyCode.Space))
            {
                MoveDirection.y = jumpSpeed;
                flyingTime = 0;
            }
        }
        else
        {
            flyingTime += Time.deltaTime;
            if (Input.GetKeyDown(KeyCode.Space))
            {
                // flyingTime was last reset by the jump or by the previous press in the air, so a
                // press within 0.1 seconds of that toggles flight, and a slower press only
                // restarts the timer.
                if (flyingTime < 0.1f)
                { isFlying = (isFlying) ? false : true; }
                else
                { flyingTime = 0; }
            }
        }
        if (isFlying)
        {
            // While flying, the vertical speed restarts from 0 each frame, so with Gravity 20 at
            // 60 frames per second the body sinks at about 0.33 units per second instead of
            // accelerating.
            MoveDirection.y = (Input.GetKeyDown(KeyCode.Space)) ? jumpSpeed * 0.8f : 0;
        }
        // Gravity accumulates in MoveDirection.y, so falling speeds up until grounded, where it
        // starts again from 0.
        MoveDirection.y -= Gravity * Time.deltaTime;
        _characont.Move(MoveDirection * Time.deltaTime);
    }
}
