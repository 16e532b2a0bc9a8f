/*
 * Drives a drum enemy that follows the can's wake, chase and confuse cycle but takes three hits
 * before dying. Update wakes the drum near a player whose Body is active and resets it when the
 * player leaves or Body is hidden. It counts LifeResource hits only while the animator is in a
 * confuse state and uses damageTime to choose Damage_1, Damage_2 or Death. FixedUpdate adds the
 * chase force while isChase is set. The private handlers switch chase, confusion, sound and death,
 * and LongChase is called by name through Invoke.
 */
using UnityEngine;

public class EnemyDrum_Dalmemex : MonoBehaviour
{
    //プレイヤー
    [Header("プレイヤーオブジェクト"),SerializeField]
    private GameObject player;
    [Header("見つかる範囲"), SerializeField]
    private float findArea;
    [Header("追いかける速さ"),SerializeField]
    private float chasePower;
    [Header("追いかける秒数")]
    [SerializeField]private float chaseTime;
    [Header("混乱する回数（1周/回）")]
    [SerializeField]private float confuseTime;
    [Header("混乱時のパーティクル"),SerializeField]
    private GameObject confuseObj;
    [Header("DrumArmature"),SerializeField]
    private GameObject DrumArmature;
    [Header("ConfuseStars"),SerializeField]
    private GameObject ConfuseStars;

    //サウンドマネージャー
    [Header("CRIWARESuperviser")]
    public GameObject soundManeger;
    /// <summary>
    /// The main volume source. sendLevel is read from mainVolumeControll at startup and read again
    /// every frame in Update.
    /// </summary>
    private CriOperater mainSpeaker;
    private CriWare.CriAtomSource audio;
    private CriWare.CriAtomSource stars;
    private CriWare.CriAtomSource chasers;
    private float sendLevel = 1.0f;


    private Animator drumAnim;
    private Rigidbody rb;
    private bool isChase;
    private bool isAwake;
    private int nowConfuseTime;

    private GameObject normal;
    private GameObject angry;

    /// <summary>
    /// Counts confused hits taken. Values 0 and 1 select the two damage stages, and anything higher
    /// selects death.
    /// </summary>
    private int damageTime = 0;

    private LifeResource lifeS;
    private LifeOrbGenerator lifeOrbS;

    public GameObject drumArmature;
    public GameObject pressDrum;
    public Damage_Manager _damage_mag;

    void Start()
    {
        drumAnim = GetComponent<Animator>();
        rb = GetComponent<Rigidbody>();
        normal = transform.Find("Eye").gameObject;
        angry = transform.Find("AngryEye").gameObject;
        lifeS = GetComponent<LifeResource>();
        lifeOrbS = GetComponent<LifeOrbGenerator>();

        mainSpeaker = soundManeger.GetComponent<CriOperater>();
        sendLevel = mainSpeaker.mainVolumeControll();

        audio = (CriWare.CriAtomSource)GetComponent("CriAtomSource");
        stars = ConfuseStars.GetComponent<CriWare.CriAtomSource>();
        chasers = DrumArmature.GetComponent<CriWare.CriAtomSource>();
        stars.Pause(true);
        chasers.Pause(true);
    }

    void Update()
    {
        sendLevel = mainSpeaker.mainVolumeControll();

        if (isAwake)
        {
            //追いかけ中ドラムが横にそれないように回転軸を固定
            transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, transform.eulerAngles.z);
        }

        if (player.transform.Find("Body").gameObject.activeSelf)
        {
            if (Vector3.Distance(player.transform.position, this.transform.position) <= findArea)
        {
            if (!isAwake)
            {
                isAwake = true;
                drumAnim.SetTrigger("Awake");
            }
        }
        else
        {
            // When the player is out of range, this inline reset leaves the confuse count,
            // particle and sounds as they are. The Body-hidden branch below calls Exit, which
            // clears those as well.
            if (isAwake && isChase)
            {
                CancelInvoke("LongChase");
                isChase = false;
                isAwake = false;
                drumAnim.SetTrigger("Exit");
                angry.SetActive(false);
                normal.SetActive(true);
            }
        }
        }
        else
        {
            if (isAwake && isChase)
            {
                CancelInvoke("LongChase");
                Exit();
            }
        }

        if (lifeS.direct)
        {
            if (drumAnim.GetCurrentAnimatorStateInfo(0).IsName("DrumArmature_ConfuseStart")
                || drumAnim.GetCurrentAnimatorStateInfo(0).IsName("DrumArmature_Confuse")
                || drumAnim.GetCurrentAnimatorStateInfo(0).IsName("DrumArmature_ConfuseEnd"))
            { lifeS.direct = false;
                CancelInvoke("LongChase");
                // The first confused hit (0) plays Damage_1, the second (1) plays Damage_2, and
                // the third (2) plays Death. Each hit drops a life orb, and the first two also
                // pause the star sound.
                if (damageTime == 0)
                {
                    lifeOrbS.OrbGen(this.transform.position);
                    drumAnim.SetTrigger("Damage_1");
                    // Each damage stage moves the confusion particle lower in local space.
                    confuseObj.transform.localPosition = new Vector3(0, -0.1443961f, 0);
                    audio.cueSheet = "Enemy_SFX";
                    audio = (CriWare.CriAtomSource)GetComponent("CriAtomSource");
                    audio.Play(9);
                    stars.Pause(true);
                }
                else if (damageTime == 1)
                {
                    lifeOrbS.OrbGen(this.transform.position);
                    drumAnim.SetTrigger("Damage_2");
                    confuseObj.transform.localPosition = new Vector3(0, -1.144396f, 0);

                    audio.cueSheet = "Enemy_SFX";

                    audio = (CriWare.CriAtomSource)GetComponent("CriAtomSource");
                    audio.Play(9);
                    stars.Pause(true);
                }
                else
                {
                    lifeOrbS.OrbGen(this.transform.position);
                    drumAnim.SetTrigger("Death");
                    audio.cueSheet = "Enemy_SFX";

                    audio = (CriWare.CriAtomSource)GetComponent("CriAtomSource");
                    audio.Play(10);
                }
                // The count rises and both flags clear after every counted hit, so the drum must
                // be woken and confused again before another hit counts.
                damageTime++;
                isChase = false;
                isAwake = false;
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
            // This is the can's short-way wrap. With a current yaw of 350 and a target of 20,
            // 350-20=330 is over 180, so the target becomes 380. Lerp then covers 6% of the gap
            // per 0.02 s step.
            this.transform.eulerAngles = Vector3.Lerp(this.transform.eulerAngles, lookRot, Time.deltaTime * 3);
            Vector3 chaseVec = (player.transform.position - this.transform.position).normalized;
            chaseVec.y = chaseVec.y / 2;
            // Vertical pull is halved, and the force repeats on every physics step while chasing.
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
                // On contact during a chase, the drum is thrown back from the player with force
                // 10000, the timer stops, and the damage manager records the hit.
                rb.AddForce(shootvec * 10000);
                CancelInvoke("LongChase");
                drumAnim.SetTrigger("Hit");
                _damage_mag.OnDamage = true;
                _damage_mag.time += Time.deltaTime;
            }
        }
    }

    private void StartChase()
    {
        isChase = true;
        rb.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
        // LongChase runs after chaseTime seconds unless a collision, a reset or EndChase cancels
        // it first.
        Invoke("LongChase", chaseTime);
        chasers.Pause(false);
    }

    private void LongChase()
    {
        CancelInvoke("LongChase");
        // Ends an over-long chase with the same Hit trigger as a collision and leaves isChase for
        // EndChase to clear.
        drumAnim.SetTrigger("Hit");
        chasers.Pause(true);
    }

    private void EndChase()
    {
        CancelInvoke("LongChase");
        isChase = false;
        // All rotation freezes again, and the orientation snaps to zero once the chase is over.
        rb.constraints = RigidbodyConstraints.FreezeRotation;
        this.transform.eulerAngles = new Vector3(0, 0, 0);
        chasers.Pause(true);
    }
    private void AddConfuse()
    {
        nowConfuseTime++;
        // A float limit is checked against an int count. A limit of 3 fires EndConfuse on the
        // third call, and so does 2.5. Later calls fire it again until the count is reset.
        if (nowConfuseTime >= confuseTime)
        {
            drumAnim.SetTrigger("EndConfuse");
        }
    }
    private void ResetConfuse()
    {
        stars.Pause(true);
        nowConfuseTime = 0;
        // Clearing isAwake lets Update send Awake again while the player stays in range.
        isAwake = false;
    }

    private void OnConfuse()
    {
        stars.Pause(false);
        // Both LifeResource flags are cleared as confusion begins, so only hits raised after that
        // point reach the damage check.
        lifeS.direct = false;
        lifeS.responce = false;
        confuseObj.SetActive(true);
    }

    private void OffConfuse()
    {
        stars.Pause(true);
        confuseObj.SetActive(false);
    }

    private void Death()
    {
        Vector3 pos = drumArmature.transform.position;
        // The pressDrum replacement is placed 0.1 units above the armature before this drum is
        // destroyed.
        pos.y = pos.y + 0.1f;
        Instantiate(pressDrum, pos, Quaternion.identity);
        Destroy(this.gameObject);
    }

    private void Exit()
    {
        // A full reset for when the player's Body is hidden. It also zeroes the confuse count,
        // hides the particle and pauses both sounds.
        nowConfuseTime = 0;
        isChase = false;
        isAwake = false;
        drumAnim.SetTrigger("Exit");
        angry.SetActive(false);
        normal.SetActive(true);
        confuseObj.SetActive(false);
        stars.Pause(true);
        chasers.Pause(true);
    }

    private void Land()
    {
        audio.cueSheet = "Enemy_SFX";
        audio = (CriWare.CriAtomSource)GetComponent("CriAtomSource");
        audio.Play(12);
    }
}
