/*
 * Moves a Rigidbody player relative to the main camera and plays the walk animation on the model
 * of the material selected in RingComand_Manager1. When E is pressed it fires the first configured
 * UnityEvent for that material. Each Update reads raw input, handles E, calls Move_Cont when
 * canMove is set, and then casts a short ray downward to decide whether a jump is allowed. While
 * the object is tagged RUBBER, the velocity stored on the previous frame is used to bounce the
 * player back up on landing. Move_Cont depends on the input fields set earlier in the same Update.
 */
using UnityEngine;
using UnityEngine.Events;

public class Player_Manager1 : MonoBehaviour
{
    #region ●Start/Update（動かしたいCpntili）
  

    [Header("【PlayerのRigidbody】"), SerializeField]
    private Rigidbody rgb;

    [Header("速度")]
    public float MoveSpeed;
    [Header("ジャンプ量")]
    public float Jump;
    [Header("ゴムのバウンドするスピード（マイナスで記入）")]
    public float RUBBERBoundSpeed;

    /// <summary>
    /// Velocity recorded at the end of the previous RUBBER frame; it is read on landing to build
    /// the bounce.
    /// </summary>
    private Vector3 BoundDistance;



    [Header("回転速度")]
    public float RotateSpeed;

    private string Walking = "walk";
    private Animator animator;
    private bool isWalk;
    private bool isJump;
    /// <summary>
    /// Only ever set to true in this class, when E is pressed with RUBBER selected.
    /// </summary>
    public bool On_Rubber;

    /// <summary>
    /// When false, Move_Cont and its Space jump are skipped, but the ground ray and the rubber
    /// bounce still run.
    /// </summary>
    public bool canMove =true;

    private float InputHorizontal;
    private float InputVertical;

    private ScaleChange_Manager scalechange;

    [Header("【マテリアルごとの特別な行動】")]
    public Specialbehavior SpecialAction;
    [System.Serializable]
    public class Specialbehavior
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
        // Assigned from this GameObject in Start, replacing any Inspector value.
        rgb = GetComponent<Rigidbody>();

        scalechange = GetComponent<ScaleChange_Manager>();
    }

    // Update is called once per frame
    void Update()
    {

        //左右キーでキャラクター水平方向移動

        InputHorizontal = Input.GetAxisRaw("Horizontal");
        // Raw axes skip input smoothing, so keys give -1, 0 or 1 straight away.
        InputVertical = Input.GetAxisRaw("Vertical");

        //アニメーション
        animator = GetComponent<RingComand_Manager1>().materialFolder[GetComponent<RingComand_Manager1>().selecting].playerModel.GetComponent<Animator>();
        
        //歩くモーション
        animator.SetBool(Walking, isWalk);

        if (Input.GetKeyDown(KeyCode.E))
        {
            // The tag string picks the case; a tag matching none of the three cases does nothing.
            // Only the event at index 0 of each array is ever invoked.
            switch (GetComponent<RingComand_Manager1>().materialFolder[GetComponent<RingComand_Manager1>().selecting].tag)
            {
                //各の素材のアニメーション及び特殊アクション

                //鉄（アニメーション等無し（他素材やオリジナルマテ_Player_Walk_Animで代用するため））
                case "METAL": 
                    // With an empty array the code logs a message instead of indexing out of
                    // range.
                    if (SpecialAction.ironAction.Length != 0)
                    {
                        SpecialAction.ironAction[0].Invoke();
                    }
                    else
                    {
                        Debug.Log("鉄の特殊アクションが設定されていません"); 
                    }
                    break;

                 //ゴム
                 case "RUBBER":
                        // Set before the event check, so it becomes true even when no rubber
                        // action is configured.
                        On_Rubber = true;

                        if (SpecialAction.rubberAction.Length != 0)
                        {
                            SpecialAction.rubberAction[0].Invoke();
                        }
                        else
                        {
                            Debug.Log("ゴムの特殊アクションが設定されていません");
                        }
                        break;

               

                //ガラス
                    case "GLASS":
                    if (SpecialAction.glassAction.Length != 0)
                    {
                        SpecialAction.glassAction[0].Invoke();
                    }
                    else
                    {
                        Debug.Log("ガラスの特殊アクションが設定されていません");
                    }
                    break;

            }
        }

        if (canMove)
        {
            Move_Cont();
        }

        //歩くかの判定
        if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.D))
            {
            //歩く
            isWalk = true;
            }
        else
        {
            //歩かない
            isWalk = false;
        }

       Vector3 rayPos = transform.position + new Vector3(0, 0, 0);

        RaycastHit hit;

        // The ray starts 0.1 below the pivot and reaches 0.5 further, so ground within 0.6 below
        // the pivot allows a jump.
        if (Physics.Raycast(new Ray(transform.position+Vector3.down*0.1f, Vector3.down), out hit, 0.5f))
        {
            isJump = true;
            //ゴム素材使用後のジャンプ
        }
        else
        {
            isJump = false;
        }

        //これを入れる事でゴムの疲れを軽減可能

        if (gameObject.CompareTag("RUBBER"))
        {
            // RUBBERBoundSpeed is negative. With it at -5 and a previous fall speed of -12,
            // landing flips y to +6 and keeps the previous frame's x and z.
            if (isJump && BoundDistance.y < RUBBERBoundSpeed)
            {

                BoundDistance.y /= -2;
                rgb.velocity = BoundDistance;
            }

            // Recorded after any bounce, so on the next frame y is positive and the bounce doesn't
            // fire twice.
            BoundDistance = rgb.velocity;
        }
    }

    #endregion

    #region ●動作・アニメーション関数🔻  
    /// <summary>
    /// 動き制御（動き・ジャンプ・マテリアルによる動き）
    /// </summary>
    public void Move_Cont()
    {
        //進行方向（向いている方向）


        //カメラの正面方向を取得
        Vector3 forward = Vector3.Scale(Camera.main.transform.forward, new Vector3(1, 0, 1)).normalized * InputVertical
                                               + Camera.main.transform.right * InputHorizontal;
       

         
        // The camera forward is flattened onto the ground plane and normalized before being scaled
        // by vertical input. Horizontal velocity is replaced every frame, while the current y
        // velocity is kept so gravity and jumps carry on.
        rgb.velocity = forward * MoveSpeed + new Vector3(0, rgb.velocity.y, 0);

        Quaternion rotation = Quaternion.LookRotation(forward);

        // Turns only part of the remaining angle each frame, e.g. RotateSpeed 10 at 60 fps covers
        // about a sixth.
        rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * RotateSpeed);

      
        // With no input, forward is zero; this check keeps the current facing.
        if (forward != Vector3.zero)
        {
            transform.rotation = rotation;
        }
        
       //ジャンプ
        if (Input.GetKeyDown(KeyCode.Space))
        {
            Jump_Cont();
        }
    }

    public void Jump_Cont()
    {
        // Clearing the flag blocks a second jump before the ground ray runs. That ray runs later
        // in the same Update and can set the flag again while the player is still within 0.6 of
        // the ground.
        if (isJump)
        {
            isJump = false;
            // The whole velocity is replaced, so the takeoff has no horizontal speed until the
            // next Move_Cont.
            rgb.velocity = Vector3.up * Jump;
        }
    }
    #endregion
}
