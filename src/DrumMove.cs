/*
 * An enemy that hops randomly around a NavMesh, rolls after the player once they come near, then
 * stands up and reels dizzily; a hit while dizzy flattens it, and after enough hits it is
 * destroyed. Update reads the integer mode each frame and acts only in modes 0 (patrol), 2 (chase)
 * and 4 (dizzy); all other modes are DOTween animations whose OnComplete callbacks set the next
 * mode. The path runs from patrol through GetDown to chase, then through GetUp to Confuse, or
 * through LostPlayer back to patrol. From Confuse the body hit flag leads to Death, which shortens
 * the drum by the fraction of hits left.
 */
using UnityEngine;
using UnityEngine.AI;
using DG.Tweening;
using CriWare;

public class DrumMove : MonoBehaviour
{
    [Header("ランダム移動する範囲の最大値/最小値")]
    [SerializeField] float randomMaxArea = 5;
    [SerializeField] float randomMinArea = 2;
    [Header("ランダム移動場所の更新頻度")]
    [SerializeField] float randomTime = 3;
    [Header("斜面に沿って傾く速度")]
    [SerializeField] float slopeSpeed = 5f;
    [Header("転がるモーション速度")]
    [SerializeField] float rollSpeed = 30f;

    [Header("索敵範囲<=見失う範囲")]
    [SerializeField] float searchSize = 40f;
    [SerializeField] float lostSize = 60f;
    [Header("追いかける時間")]
    [SerializeField] float chaseTime = 8f;
    [Header("混乱モーションのループ回数")]
    [SerializeField] int confuseTime = 3;

    [Header("潰す回数")]
    [SerializeField] int pressCount = 3;

    [SerializeField] GameObject player;
    [SerializeField] GameObject playerHeart;

    [SerializeField] GameObject dirObj;
    [SerializeField] GameObject scaleObj;
    [SerializeField] GameObject bodyObj;
    [SerializeField] GameObject confuseObj;
    /// <summary>
    /// Last chase position of the body; the horizontal distance from it sets how far the body rolls
    /// this frame.
    /// </summary>
    Vector3 prePos;

    /// <summary>
    /// The three arrays are walked in parallel by normalEyes.Length, so angryEyes and confuseEyes
    /// need at least that many elements.
    /// </summary>
    [SerializeField] GameObject[] normalEyes = { };
    [SerializeField] GameObject[] angryEyes = { };
    [SerializeField] GameObject[] confuseEyes = { };

    NavMeshAgent nmA;
    LifeResource lifeS;
    float nowRandomTime;
    float nowChaseTime;
    int nowConfuseTime;
    int nowPressCount;
    Sequence confuseAnim;
    /// <summary>
    /// Death also uses 7 between hits.
    /// </summary>
    [HideInInspector] public int mode; //0:padrol/1:tobidasi/2:chase/3:nageru/4:konran/5:lost/6:death
    /// <summary>
    /// isJump is true for the whole patrol hop, so detection cannot interrupt it; isChase marks
    /// that the chase has had a ready path, so a later pending path counts as losing the player.
    /// </summary>
    bool isJump, isChase;

    LifeOrbGenerator lifeOrbS;
    CharaCont_Manager charaConS;

    [Header("CRIWARESuperviser")]
    public GameObject soundManeger;
    CriOperater mainSpeaker;
    float sendLevel = 1f;
    [Header("DrumCriWare")]
    [SerializeField] CriAtomSource audio;
    /// <summary>
    /// Taken from confuseObj in Start; it is unpaused only while the drum is dizzy.
    /// </summary>
    CriAtomSource stars;
    [SerializeField] CriAtomSource chasers;

    void Start()
    {
        nmA = GetComponent<NavMeshAgent>();
        lifeS = bodyObj.GetComponent<LifeResource>();
        mode = 0;
        nowRandomTime = randomTime;
        nowPressCount = pressCount;
        lifeOrbS = GetComponent<LifeOrbGenerator>();
        charaConS = player.GetComponent<CharaCont_Manager>();
        mainSpeaker = soundManeger.GetComponent<CriOperater>();
        sendLevel = mainSpeaker.mainVolumeControll();

        stars = confuseObj.GetComponent<CriAtomSource>();
        // Both loops start paused: chasers plays only during the chase and stars only while
        // confused.
        stars.Pause(true);
        chasers.Pause(true);
    }

    void Update()
    {
        sendLevel = mainSpeaker.mainVolumeControll();
        if (mode == 0)
        {
            // The patrol timer runs only in mode 0 and is refilled to randomTime before each hop.
            nowRandomTime -= Time.deltaTime;
            if (nowRandomTime <= 0)
            {
                nowRandomTime = randomTime;
                RandomWalk();
            }
        }

        // The range test runs every frame, but only an idle, non-hopping patrol reacts to it.
        if (Vector3.Distance(bodyObj.transform.position, player.transform.position) <= searchSize)
        {
            if (mode == 0 && !isJump)
            {
                // With flag_Glass set, playerHeart is targeted instead of the player.
                if (charaConS.flag_Glass)
                {
                    nmA.SetDestination(playerHeart.transform.position);
                }
                else
                {
                    nmA.SetDestination(player.transform.position);
                }

                // GetDown waits for the path to finish computing; until then mode stays 0 and this
                // block repeats next frame.
                if (!nmA.pathPending) GetDown();
            }
        }

        if (Vector3.Distance(bodyObj.transform.position, player.transform.position) <= lostSize)
        {
            if (mode == 2)
            {
                // Before the first ready path nothing happens; a pending path after that ends the
                // chase through LostPlayer.
                if (!nmA.pathPending)
                {
                    isChase = true;
                    if (charaConS.flag_Glass)
                    {
                        nmA.SetDestination(playerHeart.transform.position);
                    }
                    else
                    {
                        nmA.SetDestination(player.transform.position);
                    }

                    RaycastHit hit;
                    // A ray cast 3 units down from the body tilts dirObj toward the ground normal,
                    // easing by deltaTime*slopeSpeed each frame, about 0.083 at 60 fps with the
                    // default 5.
                    if (Physics.Raycast(new Ray(bodyObj.transform.position, -Vector3.up), out hit, 3))
                    {
                        Debug.DrawLine(bodyObj.transform.position, hit.point, Color.red);
                        Quaternion newRotate = Quaternion.FromToRotation(dirObj.transform.up, hit.normal) * dirObj.transform.rotation;
                        dirObj.transform.rotation = Quaternion.Lerp(dirObj.transform.rotation, newRotate, Time.deltaTime * slopeSpeed);
                    }

                    // Roll angle equals horizontal distance moved times rollSpeed around local Y;
                    // moving 0.1 units with the default 30 turns the body 3 degrees.
                    bodyObj.transform.Rotate(0, Vector3.Distance(new Vector3(bodyObj.transform.position.x, 0, bodyObj.transform.position.z), new Vector3(prePos.x, 0, prePos.z)) * rollSpeed, 0, Space.Self);
                    prePos = bodyObj.transform.position;

                    nowChaseTime -= Time.deltaTime;
                    if (nowChaseTime <= 0) GetUp();
                }
                else if (isChase) LostPlayer();
            }
        }
        else if (mode == 2) LostPlayer();

        // Both hit flags on LifeResource are cleared before Death so one hit is counted only once.
        if (mode == 4 && lifeS.direct)
        {
            lifeS.direct = false;
            lifeS.responce = false;
            Death();
        }
    }

    void RandomWalk()
    {
        isJump = true;
        Vector3 navHitPos = Vector3.zero;
        NavMeshPath path = new NavMeshPath();
        int count = 0;
        bool found = true;

        // Up to five tries to find a target reachable by a straight path (two corners or fewer);
        // if all fail, found is false and no hop happens this cycle.
        do
        {
            count++;
            if (count > 5) { found = false; break; }

            Vector3 rand = new Vector3(0, 0, 0);
            // rand starts at 0, inside the excluded band, so each loop draws at least once and
            // repeats until the value leaves ±randomMinArea; this needs randomMinArea below
            // randomMaxArea to end.
            while (-randomMinArea < rand.x && rand.x < randomMinArea) { rand.x = Random.Range(-randomMaxArea, randomMaxArea); }
            while (-randomMinArea < rand.z && rand.z < randomMinArea) { rand.z = Random.Range(-randomMaxArea, randomMaxArea); }
            rand += this.transform.position;

            NavMeshHit hit;
            // Snaps the random point to the nearest NavMesh spot within randomMaxArea, on all
            // areas (-1).
            UnityEngine.AI.NavMesh.SamplePosition(rand, out hit, randomMaxArea, -1);
            navHitPos = hit.position;
            // SamplePosition returns infinite coordinates when nothing lies within randomMaxArea;
            // those samples skip path calculation and the search goes on.
            if (!float.IsInfinity(navHitPos.x) && !float.IsInfinity(navHitPos.y) && !float.IsInfinity(navHitPos.z)) nmA.CalculatePath(hit.position, path);
        } while (path.corners.Length > 2 || float.IsInfinity(navHitPos.x));

        if (found)
        {
            Sequence ss = DOTween.Sequence();
            // Crouch, stretch, hop, then two settle steps, each height scaled by the hits left;
            // after one hit of three, the 0.9 crouch becomes 0.6.
            ss.Append(scaleObj.transform.DOScaleY(0.9f / pressCount * nowPressCount, 0.3f).SetEase(Ease.InSine));
            ss.Append(scaleObj.transform.DOScaleY(1.1f / pressCount * nowPressCount, 0.1f).SetEase(Ease.InSine)).AppendCallback(delegate
            {
                nmA.SetDestination(navHitPos);
            });
            // Hops to 3 units above the sampled point with a 2.5 arc height over 0.5 s.
            ss.Join(transform.DOJump(new Vector3(navHitPos.x, (navHitPos.y + 3f), navHitPos.z), 2.5f, 1, .5f, false).SetEase(Ease.InSine));
            ss.Append(scaleObj.transform.DOScaleY(0.95f / pressCount * nowPressCount, 0.1f).SetEase(Ease.InSine));
            ss.Append(scaleObj.transform.DOScaleY(1f / pressCount * nowPressCount, 0.1f).SetEase(Ease.InSine).OnComplete(delegate
            {
                // isJump is cleared only after landing, so the player cannot be detected mid-hop.
                DrumSE(12);
                isJump = false;
            }));
        }
        else
        {
            // With no valid target, detection is allowed again and the next try waits a full
            // randomTime.
            isJump = false;
        }
    }

    void GetDown()
    {
        mode = 1;
        EyeChange(1);
        // Setting the destination to the current position stops the agent during the tip-over.
        nmA.SetDestination(transform.position);

        Vector3 target = player.transform.position;
        Vector3 self = bodyObj.transform.position;

        Vector3 targetAngle = Quaternion.LookRotation((target - self).normalized).eulerAngles;
        targetAngle.x = bodyObj.transform.eulerAngles.x;
        targetAngle.z = bodyObj.transform.eulerAngles.z;

        // Unwraps yaw so the turn takes the short way: with current 350 and target 10, 350-10 =
        // 340 > 180, so the target becomes 370 and the tween turns 20 degrees.
        if (targetAngle.y - bodyObj.transform.eulerAngles.y > 180)
        {
            targetAngle.y -= 360;
        }
        else if (bodyObj.transform.eulerAngles.y - targetAngle.y > 180)
        {
            targetAngle.y += 360;
        }

        Sequence ss = DOTween.Sequence();
        ss.Append(transform.DORotate(targetAngle, .2f, RotateMode.Fast).SetEase(Ease.InSine));
        ss.Append(scaleObj.transform.DOLocalRotate(new Vector3(90, 0, -20), .2f, RotateMode.Fast).SetEase(Ease.InSine));
        ss.Join(scaleObj.transform.DOScaleY(1.2f / pressCount * nowPressCount, 0.2f).SetEase(Ease.InSine));
        ss.Append(scaleObj.transform.DOLocalRotate(new Vector3(90, 0, 0), .2f, RotateMode.Fast).SetEase(Ease.OutSine));
        ss.Join(scaleObj.transform.DOScaleY(0.9f / pressCount * nowPressCount, 0.2f).SetEase(Ease.OutSine));
        ss.Append(scaleObj.transform.DOScaleY(1f / pressCount * nowPressCount, 0.2f).SetEase(Ease.InSine));
        ss.Join(dirObj.transform.DOLocalRotate(new Vector3(0, 90, 0), .4f, RotateMode.Fast).SetEase(Ease.OutSine));

        ss.Join(dirObj.transform.DOJump(new Vector3(transform.position.x, (transform.position.y - .75f), transform.position.z), 2.5f, 1, .5f, false).SetEase(Ease.InSine).OnComplete(delegate
        {
            // Resetting prePos keeps the first chase frame from rolling by the distance covered in
            // the animation.
            prePos = bodyObj.transform.position;
            nowChaseTime = chaseTime;
            mode = 2;
            isChase = false;
            chasers.Pause(false);
        }));
    }

    public void GetUp()
    {
        // Public, so it can be called from outside; inside this class only the chase timeout calls
        // it.
        chasers.Pause(true);
        mode = 3;
        EyeChange(2);
        nmA.SetDestination(transform.position);

        Sequence ss = DOTween.Sequence();
        ss.Append(dirObj.transform.DOJump(new Vector3(transform.position.x, transform.position.y, transform.position.z), 2.5f, 1, .5f, false).SetEase(Ease.InSine));
        ss.Join(bodyObj.transform.DOLocalRotate(new Vector3(0, 0, 0), .4f, RotateMode.Fast).SetEase(Ease.OutSine));
        ss.Join(dirObj.transform.DOLocalRotate(new Vector3(-90, 90, 0), .4f, RotateMode.Fast).SetEase(Ease.OutSine).OnComplete(delegate
        {
            // Clearing the hit flags here means only hits that land after the stand-up can trigger
            // Death.
            nowConfuseTime = confuseTime;
            confuseObj.SetActive(true);
            lifeS.direct = false;
            lifeS.responce = false;
            Confuse();

            audio.Pause(false);
            DrumSE(12);
            chasers.Pause(true);
            stars.Pause(false);
        }));
    }

    void Confuse()
    {
        mode = 4;
        confuseAnim = DOTween.Sequence();
        // The first loop tilts to an absolute 100° on X; later loops begin with a relative step,
        // so they carry on from where the last loop ended.
        if (nowConfuseTime == confuseTime)
        {
            confuseAnim.Append(scaleObj.transform.DOLocalRotate(new Vector3(100, 0, 0), .3f, RotateMode.FastBeyond360).SetEase(Ease.Linear));
        }
        else
        {
            confuseAnim.Append(scaleObj.transform.DOLocalRotate(new Vector3(-3, 0, -7), .3f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetRelative());
        }
        confuseAnim.Append(scaleObj.transform.DOLocalRotate(new Vector3(3, 0, -7), .3f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetRelative());
        confuseAnim.Append(scaleObj.transform.DOLocalRotate(new Vector3(7, 0, -3), .3f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetRelative());
        confuseAnim.Append(scaleObj.transform.DOLocalRotate(new Vector3(-7, 0, 3), .3f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetRelative());
        confuseAnim.Append(scaleObj.transform.DOLocalRotate(new Vector3(-3, 0, 7), .3f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetRelative());
        confuseAnim.Append(scaleObj.transform.DOLocalRotate(new Vector3(3, 0, 7), .3f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetRelative());
        confuseAnim.Append(scaleObj.transform.DOLocalRotate(new Vector3(7, 0, 3), .3f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetRelative());
        confuseAnim.Append(scaleObj.transform.DOLocalRotate(new Vector3(7, 0, -3), .3f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetRelative().OnComplete(delegate
        {
            // Each finished loop starts the next through this callback; confuseAnim always holds
            // the current loop so Death can kill it.
            nowConfuseTime--;
            if (nowConfuseTime <= 0)
            {
                scaleObj.transform.DOLocalRotate(new Vector3(90, 0, 0), .3f, RotateMode.FastBeyond360).SetEase(Ease.Linear).OnComplete(delegate
                {
                    confuseObj.SetActive(false);
                    // Refilling the timer makes the first hop after recovery wait a full
                    // randomTime.
                    nowRandomTime = randomTime;
                    mode = 0;
                    EyeChange(0);
                    stars.Pause(true);
                });
            }
            else
            {
                Confuse();
            }
        }));
    }

    /// <summary>
    /// Same stand-up animation as GetUp, but it skips the dizzy phase and goes straight back to
    /// patrol with normal eyes.
    /// </summary>
    void LostPlayer()
    {
        chasers.Pause(true);
        mode = 5;
        EyeChange(0);
        nmA.SetDestination(transform.position);

        Sequence ss = DOTween.Sequence();
        ss.Append(dirObj.transform.DOJump(new Vector3(transform.position.x, transform.position.y, transform.position.z), 2.5f, 1, .5f, false).SetEase(Ease.InSine));
        ss.Join(bodyObj.transform.DOLocalRotate(new Vector3(0, 0, 0), .4f, RotateMode.Fast).SetEase(Ease.OutSine));
        ss.Join(dirObj.transform.DOLocalRotate(new Vector3(-90, 90, 0), .4f, RotateMode.Fast).SetEase(Ease.OutSine).OnComplete(delegate
        {
            nowRandomTime = randomTime;
            mode = 0;
            audio.Pause(false);
            DrumSE(12);
            chasers.Pause(true);
        }));
    }

    void Death()
    {
        stars.Pause(true);

        // Kill(false) stops the wobble without running its OnComplete, which ends the Confuse
        // recursion.
        confuseAnim.Kill(false);
        confuseObj.SetActive(false);
        // The direction is flattened to the drum's height, and then y is set to 1, so a player due
        // east gives (1,1,0).
        Vector3 knockDir = (new Vector3(player.transform.position.x, transform.position.y, player.transform.position.z) - transform.position).normalized;
        if (knockDir == Vector3.up)
        {
            knockDir.x = 1;
        }
        knockDir.y = 1;
        StartCoroutine(charaConS.KnockBack(knockDir, 70, .4f, 0));

        // With pressCount 3, the count goes 2, 1, 0; the third hit takes the destroy branch.
        nowPressCount--;
        if (nowPressCount > 0)
        {
            lifeOrbS.OrbGen(transform.position);
            audio.Pause(false);
            DrumSE(9);
            chasers.Pause(true);

            // Mode 7 keeps Update idle until the shrink finishes and returns to mode 0 with the
            // normal eyes.
            mode = 7;
            Sequence ss = DOTween.Sequence();
            ss.Append(scaleObj.transform.DOLocalRotate(new Vector3(90, 0, 0), .1f, RotateMode.FastBeyond360).SetEase(Ease.Linear));
            ss.Join(scaleObj.transform.DOScaleY(1f / pressCount * nowPressCount, .2f).SetEase(Ease.InSine).OnComplete(delegate
            {
                // Scales the confusion object by the inverse of the height factor, 3/2 = 1.5 after
                // the first hit; nowPressCount is above zero here, so there is no division by
                // zero.
                confuseObj.transform.localScale = new Vector3(1, 1f * pressCount / nowPressCount, 1);
                mode = 0;
                EyeChange(0);
            }));
        }
        else
        {
            // The final hit raises the orb counts of the generator's first two entries before
            // spawning.
            lifeOrbS.oagn[0].count = 10;
            lifeOrbS.oagn[1].count = 8;
            lifeOrbS.OrbGen(transform.position);
            audio.Pause(false);
            DrumSE(10);
            chasers.Pause(true);

            mode = 6;
            Sequence ss = DOTween.Sequence();
            ss.Append(scaleObj.transform.DOLocalRotate(new Vector3(90, 0, 0), .1f, RotateMode.FastBeyond360).SetEase(Ease.Linear));
            ss.Join(scaleObj.transform.DOScaleY(.05f, .2f).SetEase(Ease.InSine));
            // After a 2 s delay the flattened drum shrinks to nothing, and then its GameObject is
            // destroyed.
            ss.Append(scaleObj.transform.DOScale(0f, .5f).SetDelay(2).OnComplete(delegate
            {
                Destroy(this.gameObject);
            }));
        }
    }

    void EyeChange(int eyeID)
    {
        GameObject[] use = new GameObject[] { };

        // Every eye set is hidden first, so exactly one set is shown: 0 normal, 1 angry, any other
        // value confused.
        for (int i = 0; i < normalEyes.Length; i++)
        {
            normalEyes[i].SetActive(false);
            angryEyes[i].SetActive(false);
            confuseEyes[i].SetActive(false);
        }

        if (eyeID == 0)
        {
            use = normalEyes;
        }
        else if (eyeID == 1)
        {
            use = angryEyes;
        }
        else
        {
            use = confuseEyes;
        }

        for (int i = 0; i < normalEyes.Length; i++)
        {
            use[i].SetActive(true);
        }
    }

    void DrumSE(int cueNum)
    {
        // Plays only if the audio field is set; it is reassigned to this object's CriAtomSource
        // and given the cue sheet before each Play.
        if (audio)
        {
            audio = (CriAtomSource)GetComponent("CriAtomSource"); audio.cueSheet = "Enemy_SFX";
            audio.Play(cueNum);
        }
    }
}
