/*
 * Runs a one-shot bite sequence when a chosen player collider enters this object's trigger. Start
 * records the resting position and opens both mouth halves. On entry, the trigger turns off the
 * BoxCollider and starts BiteAction. BiteAction uses DOTween to move the body, mouth and gear
 * through a rise, a bite and a return, with a timed wait after each phase. It turns the collider
 * back on only at the very end, so a new bite cannot begin while one is still running.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class BrivariaToraAttack : MonoBehaviour
{
    #region!! シマトラの噛みつき攻撃 !!

    /// <summary>
    /// 口の角度を変更するための数値
    /// </summary>
    Vector3 
      
        //左上口初期角度
        moFirst = new Vector3(0,0,0),
       //左上口目標角度
        moTarget = new Vector3(0,-90,0),
    
      //左下口初期角度
        muFirst = new Vector3(0,0,0),
    //左下口目標角度
        muTarget = new Vector3(0,90,0),
    
      //歯車初期角度
        geFirst = new Vector3(0,0,0),
    //歯車目標角度
        geTarget = new Vector3(0,0,360),
    
    //左上口中間角度
        momiddle = new Vector3(0,-60,0),
    //左下口中間角度
        mumiddle = new Vector3(0,60,0);

    /// <summary>
    /// シマトラの噛みつき攻撃する前の位置
    /// </summary>
    Vector3 mainPos;

    /// <summary>
    /// シマトラが噛みつき攻撃するときに持ち上がる高さ調整
    /// </summary>
    [SerializeField] private float forFloorHeight;

    /// <summary>
    /// シマトラが攻撃したら上に持ち上がる高さ調整
    /// </summary>
    [SerializeField] private float higher;

    /// <summary>
    /// シマトラの噛みつき攻撃の動きに関わる歯車
    /// </summary>
    [SerializeField] private GameObject Gear;
    /// <summary>
    /// シマトラの噛みつき攻撃の動きに関わってくる口
    /// </summary>
    [SerializeField] private GameObject MouseOn,MouseUnder;
    /// <summary>
    /// 攻撃するときに移動する時間
    /// </summary>
    [SerializeField] private float beforeTime;
    /// <summary>
    /// 攻撃するときに移動した後に止まる時間
    /// </summary>
    [SerializeField] private float beforeWaitTime;
    /// <summary>
    /// 噛みつき攻撃時に噛む時間
    /// </summary>
    [SerializeField] private float biteTime;
    /// <summary>
    /// 噛みつき攻撃した後に止まる時間
    /// </summary>
    [SerializeField] private float afterWaitTime;
    /// <summary>
    /// 噛みつき攻撃した後に戻る時間
    /// </summary>
    [SerializeField] private float backTime;

    /// <summary>
    /// Only this exact collider starts a bite; any other collider entering the trigger is ignored.
    /// </summary>
    [SerializeField] private Collider playerCol;

    private void Start()
    {
        //mainPosに何も移動してないときのシマトラの位置を代入
        mainPos = transform.position;
        // The mouth starts fully open (upper at -90 on Y, lower at +90); BiteAction moves it to
        // the ±60 middle angles, then to the closed zero angles, and finally back to these.
        MouseOn.transform.localEulerAngles = moTarget;
        MouseUnder.transform.localEulerAngles = muTarget;
    }

    /// <summary>
    /// シマトラに噛みつきアクションを発生させる
    /// エディタ上でシマトラのコライダーにプレイヤーを入れて使う
    /// </summary>
    /// <param name="other"></param>
    private void  OnTriggerEnter(Collider other)
    {
        // The check compares collider references, so a different collider on the same player
        // object does not count.
        if(other == playerCol)
        {
            // Turning the collider off first stops further trigger entries from starting
            // overlapping coroutines while this one runs.
            GetComponent<BoxCollider>().enabled = false;
            StartCoroutine(BiteAction());
        }
    }
    /// <summary>
    /// シマトラの噛みつきアクションを起動
    /// アクションは３段階に分かれている
    /// １：噛みつきの前動作
    /// ２：噛みつき攻撃
    /// ３：噛みつき後
    /// </summary>
    /// <returns></returns>
    public IEnumerator BiteAction()
    {
        //噛みつき前動作の一つ(攻撃する準備)
        transform.DOMove(mainPos + new Vector3(0, forFloorHeight, 0), beforeTime);
        // These mouth tweens use biteTime as their duration, while the wait below uses beforeTime.
        MouseOn.transform.DOLocalRotate(momiddle, biteTime);
        MouseUnder.transform.DOLocalRotate(mumiddle, biteTime);
        yield return new WaitForSeconds(beforeTime);
        
        //攻撃する準備後止まる
        yield return new WaitForSeconds(beforeWaitTime);
        
        //噛みつき攻撃(噛む)
        transform.DOMove(mainPos + new Vector3(0, higher, 0), biteTime);
        // FastBeyond360 makes the gear actually turn a full 360 on Z; with the default mode a 360
        // target would count as equal to the zero start and the gear would not move.
        Gear.transform.DOLocalRotate(geTarget, biteTime, RotateMode.FastBeyond360);
        MouseOn.transform.DOLocalRotate(moFirst,biteTime);
        MouseUnder.transform.DOLocalRotate(muFirst,biteTime);
        // Each phase waits exactly as long as its DOMove, so the next movement starts from where
        // the previous one ended; the extra wait then holds at the raised height.
        yield return new WaitForSeconds(biteTime);
        
        //噛みつき攻撃した後に止まる
        yield return new WaitForSeconds(afterWaitTime);
        
        //噛みつき後動作
        transform.DOMove(mainPos, backTime);
        Gear.transform.DOLocalRotate(geFirst, backTime, RotateMode.FastBeyond360);
        yield return new WaitForSeconds(backTime);
        // The mouth reopens only after the body is back at mainPos, using a fixed half-second
        // tween and a matching wait.
        MouseOn.transform.DOLocalRotate(moTarget, 0.5f);
        MouseUnder.transform.DOLocalRotate(muTarget, 0.5f);
        // The whole cycle lasts beforeTime + beforeWaitTime + biteTime + afterWaitTime + backTime
        // + 0.5 seconds; for example, 0.5+0.3+0.4+0.5+1+0.5 gives 3.2 seconds before the collider
        // is enabled again.
        yield return new WaitForSeconds(0.5f);
               
        //シマトラの当たり判定を戻す
        GetComponent<BoxCollider>().enabled = true;
    }

    #endregion
}
