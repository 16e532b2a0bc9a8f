/*
 * Drives a NavMesh enemy through a numbered mode that Update polls every frame. While idle it hops
 * to random nearby points; a player within search range makes it change shape and chase. A chase
 * ends either by losing the player or by a timed-out chase that leaves it confused, and a hit
 * while confused kills it. Each transition plays a DOTween sequence whose completion callback sets
 * the next mode, so the in-between values 1, 3 and 5 keep Update from starting a new transition
 * mid-animation. CRI audio sources are paused and resumed to match each phase.
 */
using UnityEngine;
using UnityEngine.AI;
using Cinemachine;
using DG.Tweening;
using CriWare;

public class CanMove : MonoBehaviour
{
    /// <summary>
    /// Parallel eye sets: EyeChange indexes all three with the length of normalEyes, so they are
    /// expected to hold the same number of objects.
    /// </summary>
    [SerializeField]
    GameObject[] normalEyes = new GameObject[0], angryEyes = new GameObject[0], confuseEyes = new GameObject[0];
    [Header("ランダム移動する範囲の最大値/最小値"),SerializeField] float randomMaxArea = 5f, randomMinArea = 2f;
    [Header("ランダム移動場所の更新頻度"), SerializeField] float randomTime = 3f;
    [Header("斜面に沿って傾く速度"),SerializeField] float slopeSpeed = 5f;
    [Header("転がるモーション速度"), SerializeField] float rollSpeed = 30f;
    /// <summary>
    /// The header asks for searchSize to be no larger than lostSize, so a player who has just been
    /// spotted is still inside the range where chasing continues.
    /// </summary>
    [Header("索敵範囲<=見失う範囲"), SerializeField] float searchSize = 30f, lostSize = 50f;
    [Header("追いかける時間"), SerializeField] float chaseTime = 8f;
    [Header("混乱モーションのループ回数"), SerializeField] int confuseTime = 3;
    [SerializeField] GameObject player, playerHeart, dirObj, scaleObj, bodyObj, confuseObj;
    /// <summary>
    /// Body position from the previous chase frame; the horizontal distance moved since then sets
    /// how far the body spins each frame.
    /// </summary>
    Vector3 prePos;
    NavMeshAgent nmA;
    LifeResource lifeS;
    /// <summary>
    /// Countdown timers in seconds, decreased by Time.deltaTime and reloaded from randomTime and
    /// chaseTime.
    /// </summary>
    float nowRandomTime = 0f, nowChaseTime = 0f;
    int nowConfuseTime = 0;
    Sequence confuseAnim;
    /// <summary>
    /// Death sets 6, a value no branch of Update reacts to, so a dying enemy is left to its final
    /// animation.
    /// </summary>
    [HideInInspector] public int mode;
    /// <summary>
    /// isJump is true while a random hop is being chosen or animated and blocks player detection;
    /// isChase becomes true on the first chase frame whose path is ready.
    /// </summary>
    bool isJump, isChase;
    private LifeOrbGenerator lifeOrbS;
    private CharaCont_Manager charaConS;

    //CriWare
    [Header("CanCriWare")]
    [SerializeField] CriAtomSource audio;//自身用
    CriAtomSource stars;//コンフュ用
    [SerializeField] CriAtomSource chasers;//変形用

    /// <summary> マモノチビ初期化 </summary>
    void Start()
    {
        nmA = GetComponent<NavMeshAgent>();
        lifeS = bodyObj.GetComponent<LifeResource>();
        mode = 0;
        // Starting the countdown full means the first random hop comes randomTime seconds after
        // spawning.
        nowRandomTime = randomTime;
        lifeOrbS = GetComponent<LifeOrbGenerator>();
        charaConS = player.GetComponent<CharaCont_Manager>();

        //CriWare
        stars = confuseObj.GetComponent<CriAtomSource>();
        // The confusion and chase sources start paused and are resumed only in their own phases.
        stars.Pause(true);
        chasers.Pause(true);
    }
    /// <summary> 主に行動用 </summary>
    void Update()
    {
        //0:待機,1:見つけた,2:追う,3:起きる,4:コンフュ,5:見失う

        //範囲内でランダムな移動先を決定
        if (mode == 0)
        {
            nowRandomTime -= Time.deltaTime; if (nowRandomTime <= 0)
            { nowRandomTime = randomTime; RandomWalk(); }
        }
        //プレイヤーを見つけたらプレイヤー方向へ方向転換
        if (Vector3.Distance(bodyObj.transform.position, player.transform.position) <= searchSize && mode == 0 && !isJump)
        {
            // When the player's flag_Glass is set, the target is playerHeart's position instead of
            // the player's.
            if (charaConS.flag_Glass)
            { nmA.SetDestination(playerHeart.transform.position); }
            else
            { nmA.SetDestination(player.transform.position); }

            // GetDown moves mode to 1, so this detection block runs once per sighting.
            if (!nmA.pathPending)
            { GetDown(); }
        }
        //プレイヤーに近づく(避ける)
        if (Vector3.Distance(bodyObj.transform.position, player.transform.position) <= lostSize)
        {
            if (mode == 2)
            {
                if (!nmA.pathPending)
                {//追尾用
                    // Once set, a later frame that finds the path still pending is treated as
                    // losing the player.
                    isChase = true;
                    if (charaConS.flag_Glass)
                    { nmA.SetDestination(playerHeart.transform.position); }
                    else
                    { nmA.SetDestination(player.transform.position); }

                    RaycastHit hit;
                    // Casts 3 units down from the body and eases dirObj's up axis toward the
                    // ground normal. At 60 fps with slopeSpeed 5, each frame covers about 8% of
                    // the remaining tilt.
                    if (Physics.Raycast(new Ray(bodyObj.transform.position, Vector3.down), out hit, 3f))
                    {//斜面進行
                        Debug.DrawLine(bodyObj.transform.position, hit.point, Color.red);
                        var newRotate = Quaternion.FromToRotation(dirObj.transform.up, hit.normal) * dirObj.transform.rotation;
                        dirObj.transform.rotation = Quaternion.Lerp(dirObj.transform.rotation, newRotate, Time.deltaTime * slopeSpeed);
                    }
                    // Spin is horizontal distance times rollSpeed: moving 0.1 units in a frame
                    // with rollSpeed 30 turns the body 3 degrees about its local Y.
                    bodyObj.transform.Rotate(0, Vector3.Distance(new Vector3(bodyObj.transform.position.x, 0, bodyObj.transform.position.z), new Vector3(prePos.x, 0, prePos.z)) * rollSpeed, 0, Space.Self);//転がり
                    prePos = bodyObj.transform.position;
                    nowChaseTime -= Time.deltaTime;
                    // A chase that runs out of time leads to confusion rather than a return to
                    // idle.
                    if (nowChaseTime <= 0f)
                    { GetUp(); }
                }
                else if (isChase) { LostPlayer(); }
            }
        }
        else { if (mode == 2) { LostPlayer(); } }

        //コンフュ中
        if (mode == 4 && lifeS.direct)
        { lifeS.direct = false; lifeS.responce = false; Death(); }
    }
    /// <summary> ランダム移動 </summary>
    void RandomWalk()
    {//ランダム加算/算出結果が一定距離以内なら(移動が小さいと不具合があるので)
        // Set before the search so that Update's detection cannot start a transformation while a
        // hop is pending.
        isJump = true;
        Vector3 navHitPos = Vector3.zero;
        NavMeshPath navMeshPath = new NavMeshPath();
        int loopCount = 0;
        bool isActive = true;
        do
        {
            // After five failed attempts the hop is cancelled and isJump is cleared in the else
            // branch below.
            loopCount++; if (loopCount > 5) { isActive = false; break; }
            Vector3 randomPos = new Vector3(0, 0, 0);
            // Rerolls until the offset is at least randomMinArea from zero. With max 5 and min 2,
            // x ends up in [-5,-2] or [2,5]. The loop needs randomMinArea below randomMaxArea to
            // finish.
            while (-randomMinArea < randomPos.x && randomPos.x < randomMinArea) { randomPos.x = Random.Range(-randomMaxArea, randomMaxArea); }
            while (-randomMinArea < randomPos.z && randomPos.z < randomMinArea) { randomPos.z = Random.Range(-randomMaxArea, randomMaxArea); }
            randomPos += transform.position;

            NavMeshHit navHit;
            // Area mask -1 accepts every NavMesh area; a component of infinity in the result is
            // treated below as no point found.
            NavMesh.SamplePosition(randomPos, out navHit, randomMaxArea, -1);
            navHitPos = navHit.position;
            //経路計算:目的地の位置情報(無効な値だとバグるため)
            if (!float.IsInfinity(navHitPos.x) && !float.IsInfinity(navHitPos.y) && !float.IsInfinity(navHitPos.z))
            { nmA.CalculatePath(navHit.position, navMeshPath); }///点の数が計算できないため無効だと不具合になる
        }
        while (navMeshPath.corners.Length > 2 || float.IsInfinity(navHitPos.x));
        // The loop keeps only targets with a path of at most two corners, meaning a straight run
        // with no turns.
        if (isActive)
        {
            // Squash for 0.3s and stretch for 0.1s; then set the agent's destination and jump to
            // 1.05 above the sampled point, 2.5 high for 0.5s. Two 0.1s settles follow, so isJump
            // clears about 1.1s after the start.
            DOTween.Sequence()
            .Append(scaleObj.transform.DOScaleY(0.9f, 0.3f).SetEase(Ease.InSine))
            .Append(scaleObj.transform.DOScaleY(1.1f, 0.1f).SetEase(Ease.InSine)).AppendCallback(() => { nmA.SetDestination(navHitPos); })
            .Join(transform.DOJump(new Vector3(navHitPos.x, navHitPos.y + 1.05f, navHitPos.z), 2.5f, 1, 0.5f, false).SetEase(Ease.InSine))//ジャンプ開始
            .Append(scaleObj.transform.DOScaleY(0.95f, 0.1f).SetEase(Ease.InSine))
            .Append(scaleObj.transform.DOScaleY(1, 0.1f).SetEase(Ease.InSine)
            .OnComplete(() => { audio.Pause(false); CanSE(13); chasers.Pause(true); isJump = false; }));//ジャンプ終了
        }
        else { isJump = false; }
    }
    /// <summary> 変形 </summary>
    void GetDown()
    {
        // Mode 1 holds through the animation; the chase only begins when the completion callback
        // sets mode 2.
        mode = 1;
        EyeChange(1);
        // Setting the destination to its own position stops the agent while it turns.
        nmA.SetDestination(transform.position);
        Vector3 targetPos = player.transform.position, nowPos = bodyObj.transform.position;//プレイヤーの座標/自身の座標
        Vector3 targetAngle = Quaternion.LookRotation((targetPos-nowPos).normalized).eulerAngles;//向きを変え始める角度
        // Only yaw is changed; the body's current pitch and roll are kept.
        targetAngle.x = bodyObj.transform.eulerAngles.x; targetAngle.z = bodyObj.transform.eulerAngles.z;
        //角度補正
        if (targetAngle.y - bodyObj.transform.eulerAngles.y > 180) { targetAngle.y -= 360; }
        else if (bodyObj.transform.eulerAngles.y - targetAngle.y > 180) { targetAngle.y += 360; }

        // Turns to face the player, then squashes and tilts scaleObj, and then rotates dirObj into
        // its rolling pose while hopping 0.31 below the root. The chase starts about 1.1s later.
        DOTween.Sequence()
        .Append(transform.DORotate(targetAngle, 0.2f).SetEase(Ease.InSine))
        .Append(scaleObj.transform.DOLocalRotate(new Vector3(90, 0, -20), 0.2f).SetEase(Ease.InSine))
        .Join(scaleObj.transform.DOScaleY(1.2f, 0.2f).SetEase(Ease.InSine))
        .Append(scaleObj.transform.DOLocalRotate(new Vector3(90, 0, 0), 0.2f).SetEase(Ease.OutSine))
        .Join(scaleObj.transform.DOScaleY(0.9f, 0.2f).SetEase(Ease.OutSine))
        .Append(scaleObj.transform.DOScaleY(1, 0.2f).SetEase(Ease.InSine))
        .Join(dirObj.transform.DOLocalRotate(new Vector3(0, 90, 0), 0.4f).SetEase(Ease.OutSine))//向き変更直前に形態変化
        .Join(dirObj.transform.DOJump(new Vector3(transform.position.x, transform.position.y-0.31f, transform.position.z), 2.5f, 1, 0.5f, false).SetEase(Ease.InSine)
        //ジャンプ開始
        .OnComplete(()=>
        {
            // prePos is reset here so the first rolling frame does not spin by the distance
            // covered before the chase.
            prePos = bodyObj.transform.position;
            nowChaseTime = chaseTime;
            mode = 2;
            isChase = false;
            chasers.Pause(false);
        }));//ジャンプ終了
    }
    /// <summary> 強制変形 </summary>
    public void GetUp()
    {
        // Public and called from Update when nowChaseTime reaches zero. It stops the agent and
        // plays an upright-hop animation whose callback enters confusion.
        chasers.Pause(true);
        mode = 3;
        EyeChange(2);
        nmA.SetDestination(transform.position);//その場で待機
        DOTween.Sequence()
            .Append(dirObj.transform.DOJump(new Vector3(transform.position.x, transform.position.y, transform.position.z),2.5f,1,0.5f,false).SetEase(Ease.InSine))
            .Join(bodyObj.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.4f).SetEase(Ease.OutSine))
            .Join(dirObj.transform.DOLocalRotate(new Vector3(-90, 90, 0), 0.4f).SetEase(Ease.OutSine)
            .OnComplete(() => { nowConfuseTime = confuseTime; confuseObj.SetActive(true);lifeS.direct = false;lifeS.responce = false;Confuse();
                //CriWare
                audio.Pause(false); CanSE(13); chasers.Pause(true);
                stars.Pause(false);
            }));
    }
    /// <summary> 敵UI混乱化 </summary>
    void Confuse()
    {
        // Each call builds one wobble pass of eight 0.3s rotations, 2.4s in all. Only the first
        // pass, where nowConfuseTime still equals confuseTime, snaps to an absolute angle; the
        // later passes continue relatively. The sequence is kept so that Death can kill it.
        mode = 4;
        confuseAnim = DOTween.Sequence();
        if (nowConfuseTime == confuseTime) { confuseAnim.Append(scaleObj.transform.DOLocalRotate(new Vector3(100, 0, 0), 0.3f, RotateMode.FastBeyond360).SetEase(Ease.Linear)); }
        else { confuseAnim.Append(scaleObj.transform.DOLocalRotate(new Vector3(-3, 0, -7), 0.3f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetRelative(true)); }
        confuseAnim.Append(scaleObj.transform.DOLocalRotate(new Vector3(3, 0, -7), 0.3f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetRelative(true))
            .Append(scaleObj.transform.DOLocalRotate(new Vector3(7, 0, -3), 0.3f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetRelative(true))
            .Append(scaleObj.transform.DOLocalRotate(new Vector3(-7, 0, 3), 0.3f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetRelative(true))
            .Append(scaleObj.transform.DOLocalRotate(new Vector3(-3, 0, 7), 0.3f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetRelative(true))
            .Append(scaleObj.transform.DOLocalRotate(new Vector3(3, 0, 7), 0.3f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetRelative(true))
            .Append(scaleObj.transform.DOLocalRotate(new Vector3(7, 0, 3), 0.3f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetRelative(true))
            .Append(scaleObj.transform.DOLocalRotate(new Vector3(7, 0, -3), 0.3f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetRelative(true)
            .OnComplete(() => 
            {
                // With confuseTime 3, passes run at counts 3, 2 and 1, and the third pass's
                // callback restores scaleObj, hides the confusion object and returns to mode 0.
                nowConfuseTime--;
                if (nowConfuseTime <= 0)//混乱終了
                {
                    scaleObj.transform.DOLocalRotate(new Vector3(90, 0, 0), 0.3f, RotateMode.FastBeyond360).SetEase(Ease.Linear).OnComplete(() => { confuseObj.SetActive(false); nowRandomTime = randomTime; mode = 0;EyeChange(0);
                        stars.Pause(true);
                    });
                } else { Confuse(); }//混乱ループ
            }));//UI混乱モーション
    }
    /// <summary> プレイヤー見失ったとき </summary>
    void LostPlayer()
    {
        // Same upright hop as GetUp, but it returns straight to idle with normal eyes instead of
        // confusion.
        chasers.Pause(true);
        mode = 5;
        EyeChange(0);
        nmA.SetDestination(transform.position);//その場で待機
        DOTween.Sequence()
        .Append(dirObj.transform.DOJump(new Vector3(transform.position.x, transform.position.y, transform.position.z), 2.5f, 1, 0.5f, false).SetEase(Ease.InSine))
        .Join(bodyObj.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.4f).SetEase(Ease.OutSine))
        .Join(dirObj.transform.DOLocalRotate(new Vector3(-90, 90, 0), 0.4f).SetEase(Ease.OutSine).OnComplete(()=> { nowRandomTime = randomTime; mode = 0;
            //CriWare
            audio.Pause(false); CanSE(13); chasers.Pause(true);
        }));
    }
    /// <summary> 死亡時演出 </summary>
    void Death()
    {
        // Spawns orbs at the enemy's own position before the knockback and shrink animation.
        lifeOrbS.OrbGen(transform.position);

        //CriWare
        stars.Pause(true);
        audio.Pause(false);CanSE(7);chasers.Pause(true);

        // Killing the wobble stops its completion callback from running Confuse again or returning
        // to mode 0 after death.
        confuseAnim.Kill(); confuseObj.SetActive(false);
        //ノックバック[弾く力(吹っ飛ぶ方向), 弾く力(吹っ飛ぶ距離), 無敵時間, 点滅時間]
        Vector3 targetPos = new Vector3(player.transform.position.x, transform.position.y, player.transform.position.z),//プレイヤーのx,z座標とマモノチビのy座標を合わせた値
            nowPos = transform.position;
        // Horizontal direction toward the player, since targetPos shares the enemy's y; y is then
        // set to 1 to lift the knockback.
        Vector3 knockDir = (targetPos - nowPos).normalized;//マモノチビとプレイヤーの座標の方向を割り出す
        if (knockDir == Vector3.up) { knockDir.x = 1; }
        knockDir.y = 1;//ノックバックの方向をプレイヤーから離れるように調整
        // Starts the player's KnockBack coroutine on this component with the adjusted direction,
        // 70, 0.4 and 0.
        StartCoroutine(charaConS.KnockBack(knockDir, 70f, 0.4f, 0));//吹っ飛ばす

        mode = 6;
        // Flattens scaleObj, waits 2s, shrinks it to zero over 0.5s, then destroys the whole
        // enemy.
        DOTween.Sequence()
            .Append(scaleObj.transform.DOLocalRotate(new Vector3(90, 0, 0), 0.1f, RotateMode.FastBeyond360).SetEase(Ease.Linear))
            .Join(scaleObj.transform.DOScaleY(0.1f, 0.2f).SetEase(Ease.InSine))
            .Append(scaleObj.transform.DOScale(0, 0.5f).SetDelay(2f)//停止時間
            .OnComplete(() => { Destroy(gameObject); }));
    }
    /// <summary> 目の形を一括変更 </summary>
    void EyeChange(int eyeID)
    {//0=normal,1=angry,2=confuse
        GameObject[] eyeObj = new GameObject[0];
        // Hides every eye in all three sets before showing the chosen set, so exactly one set
        // stays visible.
        for(int i = 0; i < normalEyes.Length; i++) { normalEyes[i].SetActive(false);angryEyes[i].SetActive(false);confuseEyes[i].SetActive(false);  }
        // Any id other than 0 or 1 selects the confused eyes.
        if (eyeID == 0) { eyeObj = normalEyes; }else if(eyeID == 1) { eyeObj = angryEyes; } else { eyeObj = confuseEyes; }
        for (int i = 0; i < normalEyes.Length; i++) { eyeObj[i].SetActive(true); }
    }
    //各SE
    void CanSE(int cueNum)
    {
        // Runs only while a source is assigned; it then loads the CriAtomSource component by type
        // name, sets the Enemy_SFX cue sheet and plays the given cue number.
        if (audio)
        {
            audio = (CriAtomSource)GetComponent("CriAtomSource");
            audio.cueSheet = "Enemy_SFX";
            audio.Play(cueNum);
        }
    }
}
