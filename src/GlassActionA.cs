/*
 * Runs the glass form of the player, which toggles between a whole body and loose shards, and acts
 * only while the object is tagged GLASS. When shattered, Left Shift rebuilds the body and movement
 * on the Player_Manager is blocked; when whole, Cont handles jumping and the hip drop and movement
 * is allowed. GlassSkill flips flag_Glass and swaps models, colliders and rotation constraints
 * each way, while timeStaySky meters when a hip drop may start.
 */
using UnityEngine;

public class GlassActionA : MonoBehaviour
{
    public bool isBreak = false;

    [Header("プレイヤー")]
    public Player_Manager player;

    [Header("バラバラ状態のモデル")]
    public GameObject breakModel;

    [Header("プレイヤーのガラスモデル")]
    public GameObject playerGlass;

    private Rigidbody rgb;

    //破壊速度
    public float BreakSpeed;
    //破壊距離
    private Vector3 BreakDistance;
    //バラバラ状態
    public bool flag_Glass = false;
    private Player_Manager player_manager;
    [SerializeField] private GameObject body_Glass;
    public GameObject eye_Glass;
    public GameObject Broke_Glass;

    //生成するパーティクル
    [SerializeField]
    private GameObject Particle_Glass;
    private float yRot;
    //プレイヤーモデル
    public GameObject PlayerGlass;
    [Header("ジャンプ後からヒップドロップ可能までの時間")]
    public float HipDropTime;
    [SerializeField]
    private float timeStaySky = 0;
    public bool HipAttacked = false;
    public bool flag_Rubber = false;
    // Start is called before the first frame update
    void Start()
    {
        rgb = GetComponent<Rigidbody>();
        player_manager = gameObject.GetComponent<Player_Manager>();
    }

    // Update is called once per frame
    void Update()
    {

        if (gameObject.CompareTag("GLASS"))
        {
            //ガラスだったらバラバラになる
            if (flag_Glass)
            {
                // GlassSkill runs before canMove is written, so on the rebuild frame canMove is
                // still set false and turns true on the next frame.
                if (Input.GetKeyDown(KeyCode.LeftShift))
                {
                    GlassSkill();
                }
                player_manager.canMove = false;
            }
            else
            {
                Cont();
                player_manager.canMove = true;
            }

            // timeStaySky grows only while isJump is false and is zeroed whenever it is true.
            if(player_manager.isJump)
            {
                timeStaySky = 0;
            }else
            {
                timeStaySky += Time.deltaTime;
            }
        }

    }

    //入力コントローラー(バラバラ時は修正する、ガラスの床上で「WASD」を押したということ)
    public void Cont()
    {
        if (gameObject.CompareTag("GLASS"))
        {
            if (player_manager.isJump)
            {
                // HipAttacked is consumed on the first Cont call with isJump true, applying the
                // same downward velocity of twice Jump again.
                if (HipAttacked)
                {
                    //ヒップドロップ! (修正ver?)
                    player_manager.rgb.velocity = Vector3.down* player_manager.Jump*2f;
                    HipAttacked = false;
                }
                //ジャンプ中にゴムの床を踏んでいないとき
                else if (Input.GetKeyDown(KeyCode.Space) && !flag_Rubber)
                {
                    //ジャンプして光速移動
                    player_manager.Jump_Cont();
                }
            }
            else
            {

                // The -2 reset below makes a further hip drop wait HipDropTime plus 2 seconds
                // while isJump stays false; with HipDropTime 0.5 that is 2.5 seconds.
                if (Input.GetKeyDown(KeyCode.LeftShift) && timeStaySky >= HipDropTime)
                {
                    HipAttacked = true;
                    timeStaySky = -2;
                    player_manager.rgb.velocity = Vector3.zero;
                    player_manager.rgb.velocity = Vector3.down * player_manager.Jump*2f;
                    // The hip drop also shatters the body, so Update stops calling Cont until Left
                    // Shift rebuilds it.
                    GlassSkill();
                }

            }
        }
    }

    //ガラススキル
    public void GlassSkill()
    {
        flag_Glass = !flag_Glass;
        if (flag_Glass)
        {
            //直下にいるオブジェクト探すために行う
            PlayerGlass.SetActive(false);
            //プレイヤーから離した
            Broke_Glass.transform.parent = null;
            //プレイヤーのｙ軸回転
            yRot = transform.eulerAngles.y;
            //見た目を変更
            body_Glass.SetActive(false);
            eye_Glass.SetActive(false);
            Broke_Glass.SetActive(true);
            //コライダーを解除する処理
            GetComponent<CapsuleCollider>().enabled = !GetComponent<CapsuleCollider>().enabled;
            // Both colliders are flipped, not set, so the swap relies on exactly one being enabled
            // beforehand; the rebuild branch flips them back.
            GetComponent<SphereCollider>().enabled = !GetComponent<SphereCollider>().enabled;
            GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        }
        else
        {
            PlayerGlass.SetActive(true);
            Broke_Glass.transform.parent = transform;
            // Reparenting and zeroing the local position brings the shards back onto the body
            // before they are hidden.
            Broke_Glass.transform.localPosition = new Vector3(0, 0, 0);
            Instantiate(Particle_Glass, transform.position, Quaternion.Euler(-90, 0, 0));
            //見た目を変更
            body_Glass.SetActive(true);
            eye_Glass.SetActive(true);
            Broke_Glass.GetComponent<GlassBodyFirstPositions>().PositionReset();
            Broke_Glass.SetActive(false);

            //コライダーを解除する処理
            GetComponent<CapsuleCollider>().enabled = !GetComponent<CapsuleCollider>().enabled;
            GetComponent<SphereCollider>().enabled = !GetComponent<SphereCollider>().enabled;
            // Restores the X and Z freeze and the yaw saved at shatter time, dropping any tilt
            // gained while free.
            GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
            transform.eulerAngles = new Vector3(0, yRot, 0);
        }
    }
}
