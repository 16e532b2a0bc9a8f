/*
 * Drives a can enemy whose behaviour is shared between this script and its Animator. Update wakes
 * the can when the player's Body child is active and within findArea, and resets it when the
 * player leaves or Body is hidden. It turns a LifeResource hit into death only while the animator
 * is in a confuse state. FixedUpdate steers and pushes the can toward the player while isChase is
 * set. The private handlers switch chasing, confusion, sounds and death on and off. LongChase is
 * scheduled by name with Invoke, so the string must match the method name.
 */
using UnityEngine;

public class EnemyCan_Dalmemex : MonoBehaviour
{
    //プレイヤー
    [Header("プレイヤーオブジェクト"), SerializeField]
    private GameObject player;
    [Header("見つかる範囲"), SerializeField]
    private float findArea;
    [Header("追いかける速さ"),SerializeField]
    private float chasePower;
    [Header("追いかける秒数")]
    [SerializeField] private float chaseTime;
    [Header("混乱する回数（1周/回）")]
    [SerializeField] private float confuseTime;
    [Header("混乱時のパーティクル"), SerializeField]
    private GameObject confuseObj;
    [Header("CanArmature"), SerializeField]
    private GameObject CanArmature;
    [Header("ConfuseStars"), SerializeField]
    private GameObject ConfuseStars;

    /// <summary>
    /// The cue source on this object, plus the sources on ConfuseStars and CanArmature, which Start
    /// pauses and the handlers unpause only while their effect runs.
    /// </summary>
    private CriWare.CriAtomSource audio;
    private CriWare.CriAtomSource stars;
    private CriWare.CriAtomSource chasers;


    private Animator canAnim;
    private Rigidbody rb;
    /// <summary>
    /// isAwake is set once the player is spotted; isChase is set only while the chase force runs.
    /// The out-of-range reset needs both, so an awake can that is not yet chasing stays awake.
    /// </summary>
    private bool isChase;
    private bool isAwake;
    private int nowConfuseTime;

    private GameObject normalLeft;
    private GameObject normalRight;
    private GameObject angryLeft;
    private GameObject angryRight;

    private LifeResource lifeS;
    private LifeOrbGenerator lifeOrbS;

    public GameObject canArmature;
    public GameObject pressCan;
    public Damage_Manager _damage_mag;

    void Start()
    {
        canAnim = GetComponent<Animator>();
        rb = GetComponent<Rigidbody>();
        normalLeft = transform.Find("LeftEye").gameObject;
        normalRight = transform.Find("RightEye").gameObject;
        angryLeft = transform.Find("LeftAngryEye").gameObject;
        angryRight = transform.Find("RightAngryEye").gameObject;
        lifeS = GetComponent<LifeResource>();
        lifeOrbS = GetComponent<LifeOrbGenerator>();

        audio = (CriWare.CriAtomSource)GetComponent("CriAtomSource");
        stars = ConfuseStars.GetComponent<CriWare.CriAtomSource>();
        chasers = CanArmature.GetComponent<CriWare.CriAtomSource>();
        stars.Pause(true);
        chasers.Pause(true);

    }

    void Update()
    {
        if (player.transform.Find("Body").gameObject.activeSelf)
        {
            if (Vector3.Distance(player.transform.position, this.transform.position) <= findArea)
        {
            if (!isAwake)
            {
                isAwake = true;
                canAnim.SetTrigger("Awake");
            }
        }
        else
        {
            if (isAwake && isChase)
            {
                CancelInvoke("LongChase");
                isChase = false;
                isAwake = false;
                canAnim.SetTrigger("Exit");
                angryLeft.SetActive(false);
                angryRight.SetActive(false);
                normalLeft.SetActive(true);
                normalRight.SetActive(true);
            }
        }
        }
        else
        {
            if (isAwake && isChase)
            {
                CancelInvoke("LongChase");
                isChase = false;
                isAwake = false;
                canAnim.SetTrigger("Exit");
                angryLeft.SetActive(false);
                angryRight.SetActive(false);
                normalLeft.SetActive(true);
                normalRight.SetActive(true);
            }
        }

        // direct is a hit flag on LifeResource. Hits that land outside the three confuse states
        // are simply cleared and do nothing.
        if (lifeS.direct)
        {
            if (canAnim.GetCurrentAnimatorStateInfo(0).IsName("CanArmature_ConfuseStart")
                || canAnim.GetCurrentAnimatorStateInfo(0).IsName("CanArmature_Confuse")
                || canAnim.GetCurrentAnimatorStateInfo(0).IsName("CanArmature_ConfuseEnd"))
            {
                audio.cueSheet = "Enemy_SFX";

                audio = (CriWare.CriAtomSource)GetComponent("CriAtomSource");
                audio.Play(7);
                lifeS.direct = false;
                lifeOrbS.OrbGen(this.transform.position);
                CancelInvoke("LongChase");
                canAnim.SetTrigger("Death");
            }
            else
            {
                lifeS.direct = false;
            }
        }
    }

    void FixedUpdate()
    {
        if (isChase)
        {
            //scriptの参照は、CanArmatureの向きを変更する必要があるため、
            Vector3 lookRot = Quaternion.LookRotation(player.transform.position - this.transform.position).eulerAngles;
            lookRot.x = this.transform.eulerAngles.x;
            lookRot.y += 90;
            lookRot.z = this.transform.eulerAngles.z;
            //補間
            if (lookRot.y - this.transform.eulerAngles.y > 180)
            {
                lookRot.y -= 360;
            }
            else if (this.transform.eulerAngles.y - lookRot.y > 180)
            {
                lookRot.y += 360;
            }
            // The wrap above makes Lerp turn the short way. With a current yaw of 10 and a target
            // of 350, 350-10=340 is over 180, so the target becomes -10. With Time.deltaTime at
            // 0.02, the can closes 6% of the gap each step.
            this.transform.eulerAngles = Vector3.Lerp(this.transform.eulerAngles, lookRot, Time.deltaTime * 3);
            Vector3 chaseVec = (player.transform.position - this.transform.position).normalized;
            // Vertical pull is halved, and the force is added on every physics step while chasing.
            chaseVec.y = chaseVec.y / 2;
            rb.AddForce(chaseVec * chasePower);
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject == player)
        {
            if (isChase)
            {
                Vector3 shootvec = (this.transform.position - collision.transform.position).normalized;
                // Knocks the can away from the player and ends the timed chase early. The damage
                // manager gets OnDamage, and its time grows by one frame's delta.
                rb.AddForce(shootvec * 10000);
                CancelInvoke("LongChase");
                canAnim.SetTrigger("Hit");
                _damage_mag.OnDamage = true;
                _damage_mag.time += Time.deltaTime;
            }
        }
    }

    private void StartChase()
    {
        isChase = true;
        // Only Z rotation stays free while chasing; EndChase freezes all three axes again.
        rb.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
        Invoke("LongChase", chaseTime);
        chasers.Pause(false);
    }

    private void LongChase()
    {
        // Runs after chaseTime seconds of chasing and fires the same Hit trigger as a collision.
        // isChase stays set until EndChase clears it.
        CancelInvoke("LongChase");
        canAnim.SetTrigger("Hit");
        chasers.Pause(true);
    }

    private void EndChase()
    {
        CancelInvoke("LongChase");
        isChase = false;
        rb.constraints = RigidbodyConstraints.FreezeRotation;
        this.transform.eulerAngles = new Vector3(0, 0, 0);
        chasers.Pause(true);
    }
    private void AddConfuse()
    {
        nowConfuseTime++;
        // confuseTime is a float compared with an int count. A value of 3 fires EndConfuse on the
        // third call, and so does 2.5. Every later call fires it again until ResetConfuse zeroes
        // the count.
        if (nowConfuseTime >= confuseTime)
        {
            canAnim.SetTrigger("EndConfuse");
        }
    }
    private void ResetConfuse()
    {
        stars.Pause(true);
        nowConfuseTime = 0;
        // Clearing isAwake lets Update send Awake again while the player is within findArea.
        isAwake = false;
    }

    private void OnConfuse()
    {
        stars.Pause(false);
        confuseObj.SetActive(true);
    }

    private void OffConfuse()
    {
        stars.Pause(true);
        confuseObj.SetActive(false);
    }

    private void Death()
    {
        Vector3 pos = canArmature.transform.position;
        // The pressCan replacement appears 0.1 units above the armature before this enemy is
        // removed.
        pos.y = pos.y + 0.1f;
        Instantiate(pressCan, pos, Quaternion.identity);
        Destroy(this.gameObject);
    }

    private void Land()
    {
        audio.cueSheet = "Enemy_SFX";

        audio = (CriWare.CriAtomSource)GetComponent("CriAtomSource");
        audio.Play(13);
    }
}
