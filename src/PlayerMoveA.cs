/*
 * Controls the player in third person: Update moves it from the axis inputs, orbits the camera
 * around it, then on E fires the special action for the tag of the entry selected in the
 * MaterialChangeA on the same object. Movement writes the transform directly, sets the walk flag
 * on the selected entry's model Animator, turns the body to the camera's yaw and jumps from ground
 * found by a downward ray.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

public class PlayerMoveA : MonoBehaviour
{
    //移動速度
    [Header("移動速度")]
    public float speed = 5;
    //ジャンプ力
    [Header("ジャンプ力")]
    public int jumpPawer = 300;
    private Rigidbody rigidbody;

    [Header("カメラ")]
    public GameObject camera;

    /// <summary>
    /// Position from the previous CameraControl call; set in Start so the first frame moves the
    /// camera by zero.
    /// </summary>
    private Vector3 targetPos;

    private Vector3 angle;

    /// <summary>
    /// When false only movement is skipped; the camera and the E action still run.
    /// </summary>
    public bool isMove = true;

    [Header("特殊アクション")]
    public Action materialAction;

    /// <summary>
    /// Only element 0 of each array is invoked; an empty array logs a message instead.
    /// </summary>
    [System.Serializable]
    public class Action
    {
        [Header("鉄の特殊アクション")]
        public UnityEvent[] ironAction;
        [Header("ゴムの特殊アクション")]
        public UnityEvent[] rubberAction;
        [Header("ガラスの特殊アクション")]
        public UnityEvent[] glassAction;
    }

    // Start is called before the first frame update
    void Start()
    {
        rigidbody = GetComponent<Rigidbody>();

        Cursor.lockState = CursorLockMode.Locked;

        targetPos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // Moving before CameraControl lets the camera follow this frame's motion in the same
        // frame.
        if(isMove)
            PlayerMove();
        CameraControl();

        if(Input.GetKeyDown(KeyCode.E))
        {
            // Tags other than the three cases reach default and do nothing.
            switch (GetComponent<MaterialChangeA>().materialFolder[GetComponent<MaterialChangeA>().selecting].tag)
            {
                case "METAL":
                    if(materialAction.ironAction.Length==0)
                    {
                        Debug.Log("鉄の特殊アクションが設定されていません");
                        break;
                    }
                    materialAction.ironAction[0].Invoke();
                    break;

                case "RUBBER":
                    if (materialAction.rubberAction.Length == 0)
                    {
                        Debug.Log("ゴムの特殊アクションが設定されていません");
                        break;
                    }
                    materialAction.rubberAction[0].Invoke();
                    break;

                case "GLASS":
                    if (materialAction.glassAction.Length == 0)
                    {
                        Debug.Log("ガラスの特殊アクションが設定されていません");
                        break;
                    }
                    materialAction.glassAction[0].Invoke();
                    break;

                default:
                    break;
            }

        }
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
        transform.position += transform.right * X * Time.deltaTime;

        if(X!=0||Z!=0)
        {
            GetComponent<MaterialChangeA>().materialFolder[GetComponent<MaterialChangeA>().selecting].playerModel.GetComponent<Animator>().SetBool("walk",true);
        }
        else
        {
            GetComponent<MaterialChangeA>().materialFolder[GetComponent<MaterialChangeA>().selecting].playerModel.GetComponent<Animator>().SetBool("walk", false);
        }
        //回転(マウス)
        Vector3 v = transform.eulerAngles;
        v.y += Input.GetAxis("Mouse X");

        {
            // Body yaw is copied from the camera, so forward movement follows the view direction.
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, camera.transform.eulerAngles.y, transform.eulerAngles.z);
        }

        //ジャンプ
        Ray ray = new Ray(transform.position, -transform.up);

        Debug.DrawRay(ray.origin, ray.direction*2, Color.red);

        RaycastHit hit;

        // Raycast returns the nearest hit within 2 units, so a non-Ground collider under the
        // player blocks the jump even with ground further below.
        if (Physics.Raycast(ray, out hit, 2f))
            if(Input.GetKeyDown(KeyCode.Space))
            {
                //接地オブジェクトが地面の時ジャンプ
                if(hit.collider.gameObject.tag=="Ground")
                {
                    rigidbody.AddForce(transform.up * jumpPawer);
                }
            }
    }
    /// <summary>
    /// The orbit turns around world up for Mouse X and around the player's right axis for Mouse Y,
    /// then roll is zeroed.
    /// </summary>
    private void CameraControl()
    {
        //動く前の座標から動いた後の座標との差分をカメラに反映
        camera.transform.position -= targetPos - transform.position;
        targetPos = transform.position;

        //カメラの回転処理
        angle = new Vector3(Input.GetAxis("Mouse X") , Input.GetAxis("Mouse Y"), 0.0f);

        //プレイヤーの周りをプレイヤーを中心に回転
        //x軸の回転
        camera.transform.RotateAround(transform.position, Vector3.up, angle.x);

        //y軸の回転
        camera.transform.RotateAround(transform.position, transform.right, -angle.y);

        //カメラがプレイヤーを向くように常に方向ベクトルを補正
        camera.transform.eulerAngles = new Vector3(camera.transform.eulerAngles.x, camera.transform.eulerAngles.y,0);
    }

    /// <summary>
    /// Can be bound as one of the special action events; it only logs.
    /// </summary>
    public void DebugAction()
    {
        Debug.Log("特殊アクション");
    }
}
