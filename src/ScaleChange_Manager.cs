/*
 * Adds a rubber-only hip drop and squash toggle on top of Player_Manager, using DOTween to animate
 * the Y scale. While the player is tagged RUBBER, time spent in the air is counted. Once that time
 * reaches HipDropTime, LeftShift forces a fast fall and sets HipAttacked, and the next landing
 * toggles the squash through RubberSkill. RubberSkill flips flag_Rubber: squashed means half
 * height, a smaller collider and slower movement, and unsquashing restores these and launches the
 * player up with MaxJumpPower. Player_Manager's isJump, rgb, Jump and MoveSpeed are read and
 * written directly.
 */
using DG.Tweening;
using UnityEngine;


public class ScaleChange_Manager : MonoBehaviour
{//スケール変更処理
    [Header("通常速度")]
    [Header("-----------------------------")]
    [Header("【空中時Shiftキーを押してヒップドロップ。着地後ShiftキーかSpaceキーを押して大ジャンプ】")]
    [Header("-----------------------------")]
    [Space, SerializeField]
    private Player_Manager player;
    public float NormalMoveSpeed;
    [Header("減らす速度量")]
    public float MoveSpeedChangeAmount;
    [Header("増やすジャンプ量")]
    public float JumpChangeAmount;
    float MinMoveSpeed;

    [Header("最大チャージ時のジャンプ量")]
    public float MaxJumpPower;

    [Header("ジャンプ後からヒップドロップ可能までの時間")]
    public float HipDropTime;

    [SerializeField]
    private float timeStaySky;//空中にいた時間

    public bool HipAttacked;

    public bool flag_Rubber;

    private Player_Manager player_manager;


    // Start is called before the first frame update
    void Start()
    {
        player_manager = GetComponent<Player_Manager>();

        // Set once from Player_Manager's values at Start. For example, MoveSpeed 6 minus 2 gives a
        // floor of 4, and Jump 8 plus 4 gives 12, which overwrites the Inspector's MaxJumpPower.
        MinMoveSpeed = player_manager.MoveSpeed - MoveSpeedChangeAmount;
        MaxJumpPower = player_manager.Jump + JumpChangeAmount;
    }

    // Update is called once per frame
    void Update()
    {
        #region ●ゴム（ぷよぷよ）
        // The tag is read from the serialized player reference, while velocity and speed go
        // through the Player_Manager on this object.
        if (player.CompareTag("RUBBER"))
        {
            if(player_manager.isJump)
            {
                // Being grounded resets the air time.
                timeStaySky = 0;

                if (HipAttacked)
                {
                    // On the landing after a hip drop, pushes down at twice Jump and then toggles
                    // the squash.
                    player_manager.rgb.velocity = Vector3.down * player_manager.Jump * 2;
                    RubberSkill();
                    HipAttacked = false;
                }
                else if (Input.GetKeyDown(KeyCode.Space)&&!flag_Rubber)
                {
                    // Space on the ground while not squashed uses Player_Manager's RubberJump.
                    player_manager.RubberJump();

                }
                else if (Input.GetKeyDown(KeyCode.Space) && flag_Rubber)
                {
                    RubberSkill();
                }

                // Releasing LeftShift on the ground while squashed unsquashes the player with the
                // high jump.
                if (Input.GetKeyUp(KeyCode.LeftShift) && flag_Rubber)
                {
                    RubberSkill();
                }
            }
            else
            {
                timeStaySky += Time.deltaTime;

                if (Input.GetKeyDown(KeyCode.LeftShift) && timeStaySky >= HipDropTime)
                {
                    HipAttacked = true;
                    // Counting from -2 means another drop in the same fall needs HipDropTime plus
                    // 2 more seconds in the air.
                    timeStaySky = -2;
                    player_manager.rgb.velocity = Vector3.zero;
                    player_manager.rgb.velocity = Vector3.down * player_manager.Jump * 2;
                }
            }
        }
        #endregion
    }

   
    //ゴムマテリアル
    public void ScaleChange_Cont_Rubber()
    {
        
    }

    //ゴム切り替え

    public void RubberSkill()
    {
       


        CapsuleCollider col = GetComponent<CapsuleCollider>();

        // Each call alternates between squashing and unsquashing.
        flag_Rubber = !flag_Rubber;
        Debug.Log(string.Format("RubberFlag {0}", flag_Rubber));

        if (flag_Rubber)
        {
            transform.DOScaleY(0.5f, 0.2f);

            col.radius = 0.5f;
            col.height = 1;

            // Each squash takes MoveSpeedChangeAmount off MoveSpeed, but not below MinMoveSpeed,
            // e.g. 6 minus 2 settles at a floor of 4.
            player_manager.MoveSpeed -= MoveSpeedChangeAmount;
            if (player_manager.MoveSpeed <= MinMoveSpeed)
            {
                player_manager.MoveSpeed = MinMoveSpeed;
            }
        }
        else
        {
            player_manager.rgb.velocity = Vector3.zero;
            player_manager.rgb.velocity = Vector3.up * MaxJumpPower;

            transform.DOScaleY(1, 0.2f);

            col.radius = 1f;
            col.height = 2f;

            // Restores NormalMoveSpeed, not the speed the player had before squashing.
            player_manager.MoveSpeed = NormalMoveSpeed;
        }
    }
}
