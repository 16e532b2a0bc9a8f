/*
 * Runs a bird enemy through three states. While IDLE it shakes its head on a timer. When the
 * patrol component reports a chase, it waits a notice delay and then switches to FLY. While flying
 * it turns toward the player and spawns bullets on a countdown. Each Update first checks the life
 * component for a direct hit, then the patrol flag, and then runs the branch for the current
 * state. DEATH can only be entered from IDLE or FLY, and nothing in this class moves the bird out
 * of it; the object is destroyed only through DeathEnemy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Bird enemy: idles and shakes its head, notices the player through the patrol script, then flies
/// and fires at the player every shotInterval seconds until hit.
/// </summary>
public class BirdEnemy : MonoBehaviour
{

    public enum EnemyStatus
    {
        IDLE,
        FLY,
        DEATH,
    };

    [Header("プレイヤー")]
    public GameObject player;

    [Header("回転するスピード")]
    [SerializeField] public float rotateSpeed = 0.1f;

    [Header("弾のプレハブ")]
    public GameObject bullet;

    [Header("弾を撃つ間隔")]
    [SerializeField] public float shotInterval = 3.0f;
    /// <summary>
    /// Holds the starting shotInterval, captured in Start, so the countdown can be refilled after
    /// each shot.
    /// </summary>
    private float setInterval;

    [Header("弾の発射口")]
    public Transform muzzle;

    public GameObject Gun;

    private Animator animator;


    public GameObject eyes;

    public EnemyStatus enemyStatus;

    [Header("索的範囲に入ってから飛ぶまでの時間（未調整）")]
    public float TimeNotice = 1.0f;

    public EnemyPatrolA enemyPatrol;

    private LifeResource lifeResource;

    // Start is called before the first frame update
    void Start()
    {
        // The first shake comes after 1 s and then one every 2 s, until CancelInvoke stops it when
        // the bird notices the player or dies.
        InvokeRepeating("Vibration", 1.0f, 2.0f);
        animator = GetComponent<Animator>();

        DOTween.SetTweensCapacity(800, 200);

        lifeResource = GetComponent<LifeResource>();
        setInterval = shotInterval;
    }

    // Update is called once per frame
    void Update()
    {
        //プレイヤーからの攻撃
        if(lifeResource.responce && lifeResource.direct)
        {
            if(enemyStatus == EnemyStatus.IDLE || enemyStatus == EnemyStatus.FLY)
            {
                enemyStatus = EnemyStatus.DEATH;
            }
        }
        //敵パトロールスクリプトで攻撃対象を発見したかどうか
        if (enemyPatrol.isChase)
        {
            ////戦闘モードに移行する
            if (enemyStatus == EnemyStatus.IDLE)
            {
               // This runs on every frame that the bird is chasing and still IDLE, so several
               // coroutines may be waiting at once during the notice delay.
               StartCoroutine("ChangeFlyStatus");
            }
        }

        switch (enemyStatus)
        {
            case EnemyStatus.IDLE:
                break;

            case EnemyStatus.FLY:
                animator.SetBool("Fly", true);
                // The countdown is in seconds. With shotInterval 3, a shot fires on the first
                // frame where 3 s of deltaTime have added up.
                shotInterval -= Time.deltaTime;

                //プレイやーに顔を向ける
                Vector3 dir = (player.transform.position - this.transform.position);
                // Zeroing y keeps the turn to yaw only, so the bird does not pitch up or down
                // toward the player.
                dir.y = 0;
                Quaternion rot = Quaternion.LookRotation(dir, Vector3.up);
                // Each frame covers rotateSpeed of the remaining angle. At 0.1, a 90 degree gap
                // shrinks to 81 and then to about 73, so the turn speed depends on frame rate.
                this.transform.rotation = Quaternion.Lerp(this.transform.rotation, rot, rotateSpeed);

                //プレイヤーの方向に向かって攻撃する
                if (shotInterval <= 0)
                {
                    GameObject shot = Instantiate(bullet, muzzle.transform.position, Quaternion.identity);
                    shot.GetComponent<BirdBullet>().player = player;
                    // The reset is the Inspector shotInterval.
                    shotInterval = setInterval;
                }

                break;

            case EnemyStatus.DEATH:
                // Repeated every frame in DEATH so that no invoked shake runs while the death
                // animation plays.
                CancelInvoke();
                animator.SetBool("Death", true);
                break;

            default:
                break;
        }
    }

    //死んだときに呼ぶ
    public void DeathEnemy()
    {
        Destroy(this.gameObject);
    }

    ////頭を震わせるコピー
    public void Vibration()
    {
        this.transform.DOShakeRotation(0.2f, 5.0f, 30, 90.0f, true).SetRelative();
    }

    public void FlyEnemy()
    {
        transform.DOLocalMoveY(10, 0.2f);
        enemyStatus = EnemyStatus.FLY;
    }

    //素的範囲に入ってから、飛ぶまでの機能
    IEnumerator ChangeFlyStatus()
    {
        CancelInvoke();
        eyes.SetActive(true);
        yield return new WaitForSeconds(TimeNotice);
        // Only the first finished coroutine sees IDLE here and lifts the bird; later ones find FLY
        // and do nothing.
        if (enemyStatus == EnemyStatus.IDLE)
        {
            enemyStatus = EnemyStatus.FLY;
            FlyEnemy();
        }
    }
}
