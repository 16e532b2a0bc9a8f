/*
 * Runs the boss's stun cycle. While phase is false, Update knocks back the player, or the mochi
 * heart when ccm.flag_Glass is set, whenever it is near CheckerPos. It also checks the Razor
 * walls: a live wall within 5 units stuns the boss, marks that wall and its nearest unused
 * neighbours as used, takes one life and schedules Restart after stanTime. MouthPettern sets the
 * body spin through FinalBossMove and sets the mouth tweens. Restart either resumes the attack
 * with pattern 1 or, at zero life, starts the final explosions and pattern 3.
 */
using Cinemachine;
using CriWare;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Rendering;

public class BossStan : MonoBehaviour
{
    //大きな口のオブジェクト
    [SerializeField]
    private GameObject mouthObj;
    //口を動かす角度
    [SerializeField]
    private float mouthMoveAngle;
    //当たり判定を飛ばすポジション
    [SerializeField]
    private Transform CheckerPos;
    /// <summary>
    /// Each entry must carry a Razor; the wrap-around searches in Update assume exactly eight
    /// entries.
    /// </summary>
    [SerializeField]
    private Transform[] wallsPos;
    //スタンする時間
    [SerializeField]
    private float stanTime;
    /// <summary>
    /// True while the boss is stunned; Update skips all of its checks in that state.
    /// </summary>
    [SerializeField]
    private bool phase;
    [SerializeField]
    private FinalBossMove fbm;
    [SerializeField]
    private float moveSpeed;
    private GameObject player;
    private GameObject mochiHeart;
    private CharaCont_Manager ccm;
    /// <summary>
    /// Accumulates time inside BossKB, so a knockback fires at most once every 0.2 seconds.
    /// </summary>
    private float kbt;
    /// <summary>
    /// Drops by one per stun, never below 0. It also sets the spin duration and mouth speed in
    /// pattern 1 and the explosion wait range in Restart.
    /// </summary>
    [SerializeField]
    float life;

    [SerializeField]
    private GameObject confuse;
    [SerializeField]
    private CinemachineVirtualCamera StanCamera;
    [SerializeField]
    private CinemachineVirtualCamera NejiCamera;
    [SerializeField]
    private Outline ol;
    /// <summary>
    /// Set by patterns 2 and 3 and cleared by pattern 1; while set, it blocks knockback and keeps
    /// StanCamera raised.
    /// </summary>
    private bool staning;

    [SerializeField]
    private BossExplode[] bex;

    [Header("StanAtomSource")]
    [SerializeField]
    CriAtomSource cas;

    [SerializeField]
    private UISE uise;

    // Start is called before the first frame update
    void Start()
    {
        // The player must carry a CharaCont_Manager; both objects are found by name once.
        player = GameObject.Find("Matel");
        mochiHeart = GameObject.Find("MochiHeart");
        ccm = player.GetComponent<CharaCont_Manager>();
        MouthPettern(1);
    }

    /// <summary>
    /// Called every frame while the player is within 10 units; the timer makes it act every 0.2
    /// seconds.
    /// </summary>
    public void BossKB()
    {
        kbt += Time.deltaTime;
        if(kbt >= 0.2f)
        {
            Vector3 target;
            // Flattened to CheckerPos height so the push direction is horizontal before the lift
            // is added.
            target = new Vector3(player.transform.position.x,CheckerPos.position.y,player.transform.position.z) - CheckerPos.position;
            if(ccm.flag_Glass)
            {
                target = new Vector3(mochiHeart.transform.position.x,CheckerPos.position.y,mochiHeart.transform.position.z) - CheckerPos.position;
            }
            target = target.normalized;

            // A target straight above CheckerPos normalizes to zero, so the push falls back to +x.
            if(target == Vector3.zero)
            {
                target.x = 1;
            }
            // Set after normalizing, so the push always has an upward part, for example (0.6, 1,
            // 0.8).
            target.y = 1;
            StartCoroutine(ccm.KnockBack(target,120,0.2f,5f));
            kbt = 0;
        }
    }
    // Update is called once per frame
    void Update()
    {
        if(!phase)
        {
            if(Vector3.Distance(player.transform.position,CheckerPos.position) <= 10 && !staning)
            {
                BossKB();
            }
            bool liveWallNear = false;
            int wallIndex = -1;
            foreach(Transform tr in wallsPos)
            {
                wallIndex++;
                // A wall counts as live while its Razor nowTime is above zero.
                if(Vector3.Distance(tr.position,CheckerPos.position) <= 5 && tr.GetComponent<Razor>().nowTime > 0)
                {
                    // Zeroing nowTime makes Razor switch the wall off on its next update.
                    tr.GetComponent<Razor>().nowTime = 0;
                    tr.GetComponent<Razor>().StanEffect();
                    wallsPos[wallIndex].GetComponent<Razor>().used = true;
                    int searchIndex = wallIndex;
                    int steps = 0;
                    // Indices wrap 0..7, so this assumes exactly eight walls in wallsPos; steps
                    // stops the search after eight steps once all are used.
                    while(wallsPos[searchIndex].GetComponent<Razor>().used)
                    {
                        steps++;
                        if(steps >= 8)
                        {
                            break;
                        }
                        searchIndex--;
                        if(searchIndex < 0)
                        {
                            searchIndex = 7;
                        }
                    }
                    wallsPos[searchIndex].GetComponent<Razor>().used = true;
                    
                    steps = 0;
                    searchIndex = wallIndex;
                    // Walks forward from the hit wall to the next unused one and marks it; steps
                    // stops the search after eight steps once all are used.
                    while(wallsPos[searchIndex].GetComponent<Razor>().used)
                    {
                        steps++;
                        if(steps >= 8)
                        {
                            break;
                        }
                        searchIndex++;
                        if(searchIndex > 7)
                        {
                            searchIndex = 0;
                        }
                    }
                    wallsPos[searchIndex].GetComponent<Razor>().used = true;

                    // Starts the stun: pattern 2, phase true to pause these checks, one life lost,
                    // and Restart after stanTime.
                    MouthPettern(2);
                    phase = true;
                    StanCamera.Priority = -5;
                    life = Mathf.Max(0,life - 1);
                    Invoke("Restart",stanTime);
                }
                // Any live wall within 40 units keeps the stun camera up.
                if(tr.GetComponent<Razor>().nowTime > 0 && Vector3.Distance(tr.position,CheckerPos.position) < 40)
                {
                    liveWallNear = true;
                }
            }
            if(!liveWallNear && !staning)StanCamera.Priority = -5;
            else StanCamera.Priority = 2000;
        }
    }

    public void MouthPettern(int pattern)
    {
        if(pattern == 0)
        {
            // An infinite duration leaves the spin tween effectively still, so the body stops
            // turning.
            fbm.MoveStart(float.PositiveInfinity,Vector3.up * 0,Ease.Linear ,-1);
            mouthObj.transform.DOKill(false);
            mouthObj.transform.localEulerAngles = Vector3.zero;
        }
        if(pattern == 1)
        {
            StanSE(26);
            staning = false;
            StanCamera.Priority = -5;
            // One full turn per loop, shorter as life falls: with moveSpeed 20, life 4 gives 20
            // seconds and life 2 gives 12.
            fbm.MoveStart(moveSpeed - 4 * (4 - life),Vector3.up * 360,Ease.Linear,-1);

            mouthObj.transform.localEulerAngles = Vector3.zero;
            // Each mouth swing takes 0.3 + 0.1 × life seconds, so the mouth moves faster at lower
            // life.
            mouthObj.transform.DOLocalRotate(Vector3.up * mouthMoveAngle,0.3f + 0.1f * life,RotateMode.Fast)
            .SetLoops(-1,LoopType.Yoyo)
            .SetEase(Ease.InOutQuart);
        }
        if(pattern == 2)
        {
            cas.Stop();
            StanSE(29);
            staning = true;
            // A single 15-degree recoil, since loop is 0, which replaces the ongoing spin.
            fbm.MoveStart(1.5f,Vector3.up * (-15),Ease.OutBack,0);
            mouthObj.transform.localEulerAngles = Vector3.zero;
            mouthObj.transform.DOLocalRotate(Vector3.up * mouthMoveAngle,1,RotateMode.Fast)
            .SetEase(Ease.OutQuart)
            .OnComplete(() => 
            {
                mouthObj.transform.DOLocalRotate(Vector3.zero,0.5f,RotateMode.Fast)
                .SetEase(Ease.InQuart)
                .OnComplete(() => 
                {
                    // After the mouth opens and closes, the confusion effect appears, its sound
                    // resumes and pattern 0 freezes the boss.
                    confuse.SetActive(true);
                    confuse.GetComponent<CriAtomSource>().Pause(false);
                    MouthPettern(0);
                });
            });
        }
        if(pattern == 3)
        {
            staning = true;
            fbm.MoveStart(float.PositiveInfinity,Vector3.up * 0,Ease.Linear ,-1);
            mouthObj.transform.DOKill(false);
            mouthObj.transform.localEulerAngles = Vector3.zero;
            confuse.GetComponent<CriAtomSource>().Stop();
            confuse.GetComponent<CriAtomSource>().Play(28);
            // Final state: the body stays frozen, cue 28 plays on the confusion object and the
            // boss audio parameter is fixed at 3.
            uise.bossAisacInt = 3;
        }
    }

    /// <summary>
    /// Invoked stanTime seconds after each stun.
    /// </summary>
    public void Restart()
    {
        // At zero life the boss does not resume attacking. All explosions switch to the last
        // effect, NejiCamera takes over for 4 seconds, and the outline pulses from 0 to 6 through
        // eight half-second yoyo loops.
        if(life == 0)
        {
            for(int i = 0;i < bex.Length;i++)
            {
                bex[i].wait = new Vector2(life,1);
                bex[i].last = true;
                bex[i].explosion = true;
            }
            NejiCamera.Priority = 5000;
            DOVirtual.DelayedCall(4,() => 
            {
                NejiCamera.Priority = -100;
            });
            ol.enabled = true;
            ol.OutlineWidth = 0;
            DOTween.To(() => ol.OutlineWidth, x => ol.OutlineWidth = x, 6, 0.5f)
            .SetLoops(8,LoopType.Yoyo);
            StanCamera.Priority = -5;
            MouthPettern(3);
            return;
        }
        for(int i = 0;i < bex.Length;i++)
        {
            // Explosion waits are drawn between life and 1 seconds.
            bex[i].wait = new Vector2(life,1);
            bex[i].explosion = true;
        }
        // The confusion effect is hidden and phase is cleared so Update resumes its checks;
        // bossAisacInt rises by one per recovered stun.
        confuse.GetComponent<CriAtomSource>().Pause(true);
        confuse.SetActive(false);
        phase = false;
        MouthPettern(1);
        uise.bossAisacInt++;
    }

    /// <summary>
    /// Plays cueNum from the Enemy_SFX sheet, and only when cas is assigned.
    /// </summary>
    public void StanSE(int cueNum)
    {
        if(cas)
        {
            cas = (CriAtomSource)GetComponent("CriAtomSource");
            cas.cueSheet = "Enemy_SFX";
            cas.Play(cueNum);
        }
    }
}
