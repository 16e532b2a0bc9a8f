/*
 * Controls a NavMesh enemy that chases a target when it is within distance and returns to a
 * waiting point otherwise, knocking the player back on contact. A LifeResource response stuns it
 * for a cooldown: it hops, flips over, stops its agent and child animations, and plays sounds
 * through CRIWARE sources. Their bus send level follows a CriOperater every frame. A direct
 * response during the stun scatters its parts and destroys it. In bomb mode, the cooldown instead
 * ends in an explosion that breaks nearby ToraMouthBreak mouths and sets fin to end all Update
 * work; three seconds later, BombInst spawns a replacement at the saved start position.
 */
using System;
using CriWare;
using DG.Tweening;
using UnityEngine;
using UnityEngine.AI;
using Random = UnityEngine.Random;

public class TrabasamiNav : MonoBehaviour
{
    #region!! 誰はサミのナビゲーションスクリプト !!

    /// <summary>
    /// ナビゲーション移動
    /// </summary>
    private NavMeshAgent nma;

    /// <summary>
    /// 気付かれるとき待機するのに参照するオブジェクト
    /// </summary>
    public GameObject target;

    /// <summary>
    /// ゲーム開始時プレイヤーが気付かない時待機する座標にしているオブジェクト
    /// </summary>
    public GameObject searchTimeTarget;

    /// <summary>
    /// Shown while the enemy is stunned; Update keeps it 2.75 units above the body.
    /// </summary>
    [SerializeField] private GameObject star;

    [SerializeField] private GameObject MochiHeart;

    /// <summary>
    /// True during the stun cooldown; while set, the agent is stopped and new stuns and knockback
    /// are blocked.
    /// </summary>
    [SerializeField] private bool attacked;
    /// <summary>
    /// Chase radius in world units, compared every frame with the distance to target.
    /// </summary>
    [SerializeField] private float distance;

    /// <summary>
    /// 他スクリプトのLifeResourceを参照するための変数
    /// </summary>
    [HideInInspector]
    public LifeResource lr;

    /// <summary>
    /// Seconds left in the stun cooldown, counted down every frame; a stun sets it to 5 for bomb
    /// enemies and 10 otherwise.
    /// </summary>
    private float count = 0;

    /// <summary>
    /// 誰はサミの体のパーツ
    /// </summary>
    [SerializeField]
    private GameObject[] parts;

    /// <summary>
    /// ダメージ処理を参照するための
    /// みゅにゅのスクリプトを参照
    /// </summary>
    public Damage_Manager _damage_mag;

    /// <summary>
    /// ダメージ処理を参照するための
    /// みゅにゅのスクリプトを参照
    /// </summary>
    public CharaCont_Manager _characont_mag;

    /// <summary>
    /// ダメージが出る状態かどうか
    /// trueの時、Damage_Manager.csのColliderの判定がでる
    /// </summary>
    public bool OnDamageTimimg;

    //ノックバック時の煽りを防止する
    public float kt;

    //ここから下はCRIWAREの使用

    //SoundManagerをとりあえず宣言
    [Header("CRIWARESuperviser"),SerializeField]private GameObject soundManager;

    //atomSourceを参照するためのもの
    [SerializeField]private GameObject casObj;

    /// <summary>
    /// cas plays one-shot cues, while gearS and staS are paused and unpaused to switch between the
    /// moving sound and the stunned sound.
    /// </summary>
    [Header("TrabasamiAtomSource"),SerializeField]private CriAtomSource cas;

    [Header("TrabasamiGear"),SerializeField]private CriAtomSource gearS;
    
    [Header("TrabasamiStar"),SerializeField]private CriAtomSource staS;
    //マスターSebからセンドレベルをとるための参照する変数
    private CriOperater mainSpeaker;
    
    
    
    //　　　　　　　　　　　　　ここからボス戦用の宣言
    //探知したらオブジェクトが生成される誰はサミ
    [Header("ボス戦用"),SerializeField]private bool bomb;

    /// <summary>
    /// Set to true when this bomb enemy explodes.
    /// </summary>
    public bool bombed;

    //生成される誰はサミの破片になるやつ、普通の誰はサミは存在しない
    [SerializeField]private Material[] mats;
    
    /*
     * bombPartsはボス戦用のパーツofの配列
     * 由来「おまんじゅうバルーン」
     */
    [SerializeField]private GameObject[] bombParts;

    //ボス戦用の誰はサミが倒されたことが前提になるbool値
    private bool fin;
    
    //探知されたときboss用の誰はサミが生成する
    [SerializeField] private GameObject instObj;

    /// <summary>
    /// Mouths within 50 units at the explosion have their ToraMouthBreak triggered; this array is
    /// also passed to the spawned replacement.
    /// </summary>
    [SerializeField] private GameObject[] mouth;

    //フィールドセーブの位置を参照するためのもの
    private Vector3 fPos;

    // ReSharper disable once MemberInitializerValueIgnored　
    private float sendLevel = 1f;

    /// <summary>
    /// effect[0] plays when a bomb enemy spawns and effect[1] when it explodes; each instance is
    /// destroyed after 2 seconds.
    /// </summary>
    [SerializeField] private GameObject[] effect;
    
    /// <summary>
    /// 開始処理
    /// </summary>
    void Start()
    {
        if (bomb)
        {
            Destroy(Instantiate(effect[0],transform.position,Quaternion.Euler(Vector3.right * -90)).gameObject,2);
        }

        // BombInst later spawns the replacement at this saved start position.
        fPos = transform.position;
        // If there is no LifeResource, lr stays null and Update skips all damage and stun
        // handling.
        if (GetComponent<LifeResource>())
        {
            lr = GetComponent<LifeResource>();
        }

        //明示的に呼び出し
        nma = GetComponent<NavMeshAgent>();

        // When flag_Glass is set, the agent heads for MochiHeart instead of target.
        if (_characont_mag.flag_Glass)
        {
            nma.SetDestination(MochiHeart.transform.position);
        }
        else
        {
            //開始時自身のNavmeshの目的地を指定
            nma.SetDestination(target.transform.position);
        }

        /*
         * システムマネージャーからCriOperaterコンポーネントを取りに行く
         * sendLevelにmainVolumeControllの値を代入する
         */
        mainSpeaker = soundManager.GetComponent<CriOperater>();
        // The send level is read here and again every frame in Update, so master volume changes
        // reach bus 0 of cas.
        sendLevel = mainSpeaker.mainVolumeControll();

        /*
         * atomSourceコンポーネントに取得したセンドレベルをセットする
         */
        cas.SetBusSendLevel(0, sendLevel);
        // Unpausing the gear source starts its sound while the enemy is moving.
        gearS.Pause(false);
    }

    /// <summary>
    /// 更新処理
    /// </summary>
    void Update()
    {
        // Once fin is set by the bomb explosion, Update does nothing more.
        if (!fin)
        {
            /*
             * sendLevelの値をmainVolumeControllにさせて
             * atomSpeakerにセンドレベルを送り続ける
             */
            sendLevel = mainSpeaker.mainVolumeControll();
            cas.SetBusSendLevel(0, sendLevel);
            
            //クールタイムを発生させるための処理
            count -= Time.deltaTime;
            if (lr)
            {
                // A first response while not stunned stops the child animations, hops the body,
                // flips it 180 on X and starts the cooldown.
                if (lr.responce && attacked == false)
                {
                    star.SetActive(true);
                    gearS.Pause(true);
                    ToraAttackSE(11);
                    staS.Pause(false);
                    transform.GetChild(0).DOKill();
                    transform.GetChild(0).GetComponent<TrabasamiAnime>().gearAnime = false;
                    transform.GetChild(0).GetComponent<TrabasamiAnime>().eatAnime = false;
                    transform.GetChild(0).DOKill();
                    // A Yoyo with 2 loops moves up 3 units over 0.25 seconds and back down over
                    // the next 0.25, ending at the starting height.
                    transform.DOMove(transform.position + new Vector3(0, 3, 0), 0.25f).SetLoops(2, LoopType.Yoyo);
                    transform.DORotate(new Vector3(180, 0, 0), 0.5f);
                    count = bomb ? 5 : 10;
                    attacked = true;
                    // Clearing responce uses up the hit so the next frame does not handle it
                    // again.
                    lr.responce = false;
                    transform.GetChild(0).GetComponent<TrabasamiAnime>().eatAnime = false;

                    if (bomb)
                    {
                        // Each bomb part takes the material at its own index, so mats needs
                        // at least as many entries as bombParts.
                        int matIndex = -1;

                        foreach (var part in bombParts)
                        {
                            matIndex++;
                            //bombPartの数だけmatsの内容を参照に使う
                            part.GetComponent<MeshRenderer>().material = mats[matIndex];
                        }
                    }
                }

                // Non-direct responses during the stun are thrown away so they do not build up.
                if (lr.responce && lr.direct == false && attacked == true)
                {
                    lr.responce = false;
                }

                // A direct response during the stun kills a non-bomb enemy: it spawns an orb, then
                // scatters every part.
                if (lr.responce && lr.direct && attacked && bomb == false && !fin)
                {
                    staS.Pause(true);
                    gearS.Pause(true);
                    ToraAttackSE(11);
                    star.SetActive(false);
                    //共通スターオブを生成
                    GetComponent<LifeOrbGenerator>().OrbGen(transform.position);

                    //誰はサミが飛び散る
                    for (int i = 0; i < parts.Length; i++)
                    {
                        transform.GetChild(0).GetComponent<TrabasamiAnime>().gearAnime = false;
                        transform.GetChild(0).GetComponent<TrabasamiAnime>().eatAnime = false;
                        // Each part is detached before it gets a Rigidbody so it flies free of the
                        // body, and it is destroyed after 3 seconds.
                        parts[i].transform.parent = null;
                        Rigidbody rb = parts[i].AddComponent<Rigidbody>();
                        // Y is always between 3 and 7, while integer X and Z run from -3 to 2, so
                        // after normalizing, every part is pushed upward and outward with 400
                        // force.
                        Vector3 vec = new Vector3(Random.Range(-3, 3), Random.Range(3f, 7f), Random.Range(-3, 3));
                        rb.AddForce(vec.normalized * 400, ForceMode.Force);
                        Rigidbody rb2 = parts[i].GetComponent<Rigidbody>();
                        // vec2 can come out as zero; normalizing then gives zero, and that part
                        // does not spin.
                        Vector3 vec2 = new Vector3(Random.Range(-3, 3), Random.Range(-3, 3), Random.Range(-3, 3));
                        rb2.angularVelocity = vec2.normalized * 10f;
                        Destroy(parts[i].gameObject, 3);
                        
                        Destroy(gameObject);
                    }
                    
                }
            }

            //クールタイムが終わったらAgentを停止させるのを解除する
            if (count <= 0 && attacked && bomb == false)
            {
                // When the cooldown ends on a non-bomb enemy, it silences the star, restarts the
                // gear sound, turns upright and resumes both child animations.
                staS.Pause(true);
                star.SetActive(false);
                gearS.Pause(false);
                transform.DORotate(new Vector3(0, 0, 0), 0.5f);
                transform.GetChild(0).GetComponent<TrabasamiAnime>().gearAnime = true;
                transform.GetChild(0).GetComponent<TrabasamiAnime>().eatAnime = true;
                attacked = false;
            }
            else if (count <= 0 && attacked && bomb && !fin)
            {
                
                //爆弾系
                Invoke(nameof(BombInst),3);
                // When a bomb enemy's cooldown ends, BombInst is scheduled for 3 seconds later and
                // the explosion effect plays; fin makes this branch run only once.
                Destroy(Instantiate(effect[1],transform.position,Quaternion.Euler(Vector3.right * -90)).gameObject,2);
                fin = true;
                bombed = true;
                staS.Pause(true);
                ToraAttackSE(11);
                star.SetActive(false);
                //共通スターオブグジェクトの生成
                GetComponent<LifeOrbGenerator>().OrbGen(transform.position);
                transform.GetChild(0).GetComponent<TrabasamiAnime>().gearAnime = false;
                transform.GetChild(0).GetComponent<TrabasamiAnime>().eatAnime = false;

                //誰はサミの分解
                for (int i = 0; i < parts.Length; i++)
                {
                    parts[i].transform.parent = null;
                    Rigidbody rb = parts[i].AddComponent<Rigidbody>();
                    Vector3 vec = new Vector3(Random.Range(-3, 3), Random.Range(3f, 7f), Random.Range(-3, 3));
                    rb.AddForce(vec.normalized * 400, ForceMode.Force);
                    Rigidbody rb2 = parts[i].GetComponent<Rigidbody>();
                    Vector3 vec2 = new Vector3(Random.Range(-3, 3), Random.Range(-3, 3), Random.Range(-3, 3));
                    rb2.angularVelocity = vec2.normalized * 10f;
                    Destroy(parts[i].gameObject, 3f);
                }

                //爆弾系の大爆発
                for (int i = 0; i < mouth.Length; i++)
                {
                    // Only mouths within 50 units of this enemy are broken.
                    if (Vector3.Distance(mouth[i].transform.position, transform.position) <= 50)
                    {
                        mouth[i].GetComponent<ToraMouthBreak>().can = true;
                    }
                }
            }
            
            if (count <= 0 && attacked && !fin)
            {
                staS.Pause(true);
                gearS.Pause(false);
                if (star != null)
                {
                    star.SetActive(false);
                }

                transform.DORotate(new Vector3(0, 0, 0), 0.5f);
                transform.GetChild(0).GetComponent<TrabasamiAnime>().gearAnime = true;
                transform.GetChild(0).GetComponent<TrabasamiAnime>().eatAnime = true;
                attacked = false;
            }

            /*
             * もし間隔が探知範囲よりも狭まったとき、
             * プレイヤーを追跡し続ける
             */
            if (Vector3.Distance(transform.position, target.transform.position) <= distance)
            {
                // Inside the chase radius, the agent goes after MochiHeart or target.
                if (_characont_mag.flag_Glass)
                {
                    nma.SetDestination(MochiHeart.transform.position);
                }
                else if (nma.enabled)
                {
                    // In this branch, the target is only set as destination while the agent is
                    // enabled.
                    nma.SetDestination(target.transform.position);
                }

                // This turns on the forward contact check below.
                OnDamageTimimg = true;
            }
            //もし間隔が探知範囲を超えていたら第一のポイントまで移動しそこでとどまる
            else if (Vector3.Distance(transform.position, target.transform.position) >= distance)
            {
                // Beyond the chase radius, the agent walks back to searchTimeTarget.
                nma.SetDestination(searchTimeTarget.transform.position);
            }
            else if (attacked == false && count <= 0)
            {
                staS.Pause(true);
                transform.GetChild(0).GetComponent<TrabasamiAnime>().gearAnime = true;
                transform.GetChild(0).GetComponent<TrabasamiAnime>().eatAnime = true;
                gearS.Pause(false);
            }
            else
            {
                OnDamageTimimg = false;
            }

            //attackであると判定されていたらAgentを止め続ける
            if (nma.isOnNavMesh)
            {
                // The agent stays stopped exactly as long as the stun lasts; the isOnNavMesh check
                // avoids touching isStopped when the agent is off the mesh.
                nma.isStopped = attacked;
            }

            //前方に飛行線を作る
            Vector3 rayOrigin = new Vector3(transform.position.x,transform.position.y-1,transform.position.z);
            // The ray starts one unit below the pivot and points forward; the casts below sweep a
            // sphere of radius 1.5 for 1 unit along it.
            Ray ray = new Ray(rayOrigin, transform.forward);
            Debug.DrawRay(ray.origin, ray.direction * 3, Color.red);

            // The first SphereCast only tests whether anything is hit; SphereCastAll then checks
            // each hit collider by name.
            if (OnDamageTimimg && Physics.SphereCast(ray.origin,1.5f,ray.direction, out RaycastHit hit, 1))
            {
                if (attacked == false)
                {
                    // 球状のトリガー判定を作り、その当たり判定を返してもらう
                    var hits = Physics.SphereCastAll(ray.origin,1.5f,ray.direction,1);
                    
                    for (int i = 0; i < hits.Length;i++)
                    {
                        // Only colliders named Collider or MochiHeart trigger knockback; several
                        // matching hits in one frame each call KnocBack_tra.
                        if (hits[i].collider.name == "Collider" || hits[i].collider.name == "MochiHeart" )
                        {
                            KnocBack_tra();
                        }
                    }
                }
                
            }

            if (star != null)
            {
                // Keeps the star 2.75 units above the enemy as it moves.
                star.transform.position = transform.position + Vector3.up * 2.75f;
            }
        }
    }

    /// <summary>
    /// Adds frame time to kt and pushes only once kt reaches 0.2 seconds, then resets it; at 60
    /// fps, steady contact pushes about every 12 frames.
    /// </summary>
    public void KnocBack_tra()
    {
        kt += Time.deltaTime;

        if (kt >= 0.2f)
        {
            //各自の情報を入手(Agentの向かっているオブ＾＾)
            Vector3 pos = new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z);
            // Points from this enemy toward target at this enemy's own height, so the direction is
            // flat.
            Vector3 knockDir = (pos - transform.position).normalized;

            if (_characont_mag.flag_Glass)
            {
                Vector3 heartPos = new Vector3(MochiHeart.transform.position.x, transform.position.y,
                    MochiHeart.transform.position.z);
                knockDir = (heartPos - transform.position).normalized;
            }


            // knockDir has Y flattened, so it can never equal Vector3.up; Y is forced to 1 on the
            // next line anyway.
            if (knockDir == Vector3.up)
            {
                knockDir.x = 1;
            }

            // An upward part of 1 is added to the flat direction, so (1,0,0) becomes (1,1,0),
            // before it is passed to KnockBack with 120, 0.4 and 1.
            knockDir.y = 1;
            StartCoroutine(_characont_mag.KnockBack(knockDir, 120, 0.4f, 1));

            kt = 0;
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.white;
        Gizmos.color = Color.red;
        Gizmos.color = Color.red;
        // Draws a 1.5-radius sphere one unit ahead of the pivot in the editor.
        Gizmos.DrawWireSphere(transform.position + transform.forward * 1, 1.5f);
    }
    
    /// <summary>
    /// Gets the CriAtomSource from casObj on every call, switches it to the Enemy_SFX cue sheet and
    /// plays the given cue; Update always passes 11.
    /// </summary>
    public void ToraAttackSE(int cueNum)
    {
        /*
         * casにcasObjのCriAtomSourceを代入する
         * あとCRIWAREのコードを使って再生させる
         */
        cas = casObj.GetComponent<CriAtomSource>();
        //cuesheetをEnemy用に変更する
        cas.cueSheet = "Enemy_SFX";
        cas.Play(cueNum);
    }

    // ボスを生成する
    public void BombInst()
    {
        // Spawns the replacement at the saved start position, then copies this instance's target,
        // waiting point, sound manager and mouths to it.
        GameObject obj = Instantiate(instObj, fPos, Quaternion.identity);
        //見つけるまで待機する
        TrabasamiNav cloneNav = obj.GetComponent<TrabasamiNav>();
        cloneNav.target = target;
        cloneNav.searchTimeTarget = searchTimeTarget;
        cloneNav.soundManager = soundManager;
        for (int i = 0; i < mouth.Length; i++)
        {
            cloneNav.mouth = mouth;
        }
        
        obj.name = "ToraFireClone";

        // This exploded instance is removed one second after the replacement appears.
        Destroy(gameObject, 1);
    }

    #endregion
}
