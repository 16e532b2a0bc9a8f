/*
 * Swings a mouth object back and forth until its public can flag is set, then breaks it once.
 * Update plays a break sound if none has played, and the act flag makes sure this runs a single
 * time. Action then hides the wall, throws the mouth upward with physics and shrinks it away.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Random = System.Random;

public class ToraMouthBreak : MonoBehaviour
{

    //口のい！生物をひょっこりひょうたん島みたい当たりくらいの広さで破壊する
    
    /// <summary>
    /// 壊す口側のオブジェクト
    /// </summary>
    [SerializeField]private GameObject mouthObj;
    
    /// <summary>
    /// 口を壊すと消える壁
    /// </summary>
    [SerializeField] private GameObject wallObj;
    [SerializeField]private float dist, dir;

    private bool act;

    public bool can;
    
    [Header("MouthAtomSource"), SerializeField]private CriWare.CriAtomSource cas;

    [SerializeField] private bool breakBool;
    // Start is called before the first frame update
    void Start()
    {
        // dir is the Y angle of each swing; the Yoyo loop carries it there and back every 0.6
        // seconds until Action kills it.
        mouthObj.transform.DOLocalRotate(Vector3.up * dir, 0.6f, RotateMode.FastBeyond360).SetLoops(-1,LoopType.Yoyo).SetEase(Ease.InOutQuart);
    }

    // Update is called once per frame
    void Update()
    {
        if(!act && can)
        {
            if (!breakBool)
            {
                MouthBreakSE(15);
            }
            
            act = true;
            Action();
        }
    }

    public void Action()
    {
        wallObj.SetActive(false);
        // The swing tween is killed first so DOTween does not fight the new Rigidbody for the
        // mouth's rotation.
        mouthObj.transform.DOKill();
        mouthObj.AddComponent<Rigidbody>();
        mouthObj.GetComponent<Rigidbody>().AddForce(Vector3.up * 500f);
        mouthObj.GetComponent<Rigidbody>().AddTorque(new Vector3(UnityEngine.Random.Range(-10,10),UnityEngine.Random.Range(-10,10),UnityEngine.Random.Range(-10,10)).normalized*300);
        // The falling mouth shrinks to zero over 10 seconds and is then deactivated, not
        // destroyed.
        mouthObj.transform.DOScale(Vector3.zero,10).OnComplete(() =>
        {
            mouthObj.SetActive(false);
        });
    }

    /// <summary>
    /// 各音声データを送りつける
    /// </summary>
    /// <param name="cueNum"></param>
    private void MouthBreakSE(int cueNum)
    {
        if (cas)
        {
            /*
             * casにこのオブジェクトのCriAtomSourceを代入する
             * あとCRIWAREのコードを使って再生させる
             */
            cas = GetComponent<CriWare.CriAtomSource>();
            //cuesheetをEnemy用に変更する
            cas.cueSheet = "Enemy_SFX";
            // breakBool records that the cue has played.
            cas.Play(cueNum);
            breakBool = true;
        }
    }
}
