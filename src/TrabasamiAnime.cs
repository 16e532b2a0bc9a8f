/*
 * Drives two looping animations on child objects, a spinning gear and a chomping mouth, each from
 * its own endless coroutine started in Start. Each coroutine polls its public flag. While the flag
 * is set, it starts one more cycle of tweens and waits about one cycle. While it is clear, it
 * calls GearEatKill to stop that part and snap it to zero, then checks again on the next frame.
 * Other scripts switch the parts on and off by setting gearAnime and eatAnime.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class TrabasamiAnime : MonoBehaviour
{
    #region!! 誰はサミのアニメーション動作 !!
    
    //子クラスのDOTweenのオブジェクト
    [SerializeField] private GameObject gear, mouth;

    /// <summary>
    /// Both flags are false unless set in the Inspector, so nothing moves until another script or
    /// the Inspector turns them on.
    /// </summary>
    public bool gearAnime, eatAnime;

    private void Start()
    {
        StartCoroutine(GearAnime());
        StartCoroutine(EatAnime());
    }

    private void Update()
    {

    }

    /// <summary>
    /// 誰はサミのギアを回転させる
    /// </summary>
    /// <returns></returns>
    private IEnumerator GearAnime()
    {
        while (true)
        {
            if (gearAnime)
            {
                // Resetting to zero before each new infinite spin keeps angles from stacking. Each
                // pass kills the last looping tween before it adds another.
                gear.transform.DOKill();
                gear.transform.localEulerAngles = Vector3.zero;
                gear.transform.DOLocalRotate(new Vector3(0, 0, 360), 3.0f, RotateMode.FastBeyond360)
                    .SetEase(Ease.Linear)
                    .SetLoops(-1, LoopType.Restart);
                // Waiting 3.1 seconds, a little more than one 3-second turn, lets a full rotation
                // finish before the next pass restarts it.
                yield return new WaitForSeconds(3.1f);   
            }
            else
            {
                GearEatKill(true, false);
                // A wait this small only resumes on the next frame, so the flag is checked about
                // once per frame.
                yield return new WaitForSeconds(0.00001f);
            }
        }
    }

    /// <summary>
    /// 誰はサミの口を閉じる動作
    /// </summary>
    /// <returns></returns>
    private IEnumerator EatAnime()
    {
      
        while (true)
        {
            if (eatAnime)
            {
                // One bite takes 0.5 seconds to close to -40 on Y and 0.5 seconds to reopen, which
                // matches the 1-second wait below, so cycles do not overlap.
                mouth.transform.DOLocalRotate(new Vector3(0,-40,0),0.5f).SetEase(Ease.InOutQuad).OnComplete(()=>
                {
                   mouth.transform.DOLocalRotate(new Vector3(0,0,0),0.5f).SetEase(Ease.InOutQuad).OnComplete(()=>
                   {
                       // The final snap to zero removes any leftover angle before the next bite
                       // starts.
                       mouth.transform.localEulerAngles = Vector3.zero;
                   } );
                } );
                yield return new WaitForSeconds(1);
            }
            else
            {
                GearEatKill(false,true);
                yield return new WaitForSeconds(0.00001f);
            }
        }
    }
    
    /// <summary>
    /// いつでも歯車と口の動きを切断できるようにした関数
    /// 切断した瞬間、角度を初期化
    /// </summary>
    /// <param name="gearA"></param>
    /// <param name="eatA"></param>
    public void GearEatKill(bool gearA, bool eatA)
    {
        if (gearA)
        {
            gear.transform.DOKill();
            gear.transform.localEulerAngles = Vector3.zero;
        }

        if (eatA)
        {
            mouth.transform.DOKill();
            mouth.transform.localEulerAngles = Vector3.zero;
        }
    }

    #endregion
}
