/*
 * Opens and closes a mouth part at random. Every 3 seconds a roll of 0 to 2 gives a two-in-three
 * chance to toggle Opened and rotate toward the open or closed angle. On parts turn between 180
 * and numa degrees around Y; Under parts turn between 0 and 30.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// ボンベイのお口
/// 速く開く
/// ゆっくり閉じる
/// </summary>
public class MouthMoveBrivaria : MonoBehaviour
{
    public enum status
    {
        On,
        Under
    }

    /// <summary>
    /// 定位置でのステータス
    /// </summary>
    [SerializeField] status myStatus;

    [SerializeField] bool Opened;

    [SerializeField] float numa;

    // Start is called before the first frame update
    void Start()
    {
        // numa replaces the default open angle of 150 for On parts before the loop starts.
        onGoal = new Vector3(0, numa, 0);
        StartCoroutine(OpenOrClose());
    }

    /// <summary> 開閉時の回転角度 </summary>
    Vector3 onStart = new Vector3(0, 180, 0);
    Vector3 onGoal = new Vector3(0, 150, 0);

    Vector3 underStart = new Vector3(0, 0, 0);
    Vector3 underGoal = new Vector3(0, 30, 0);

    /// <summary>
    /// 開いたり閉じたりする
    /// </summary>
    public IEnumerator OpenOrClose()
    {
        while (true)
        {
            int roll = Random.Range(0, 3);
            if (roll <= 1)
            {
                if (myStatus == status.On)
                {
                    if (!Opened)
                    {
                        Opened = !Opened;
                        // On parts open in 1 s and close in 2 s. Under parts take 3 s both ways,
                        // the same as the wait, so their tween ends just as the next roll happens.
                        transform.DOLocalRotate(onGoal, 1.0f).SetLoops(1);
                    }
                    else
                    {
                        Opened = !Opened;
                        transform.DOLocalRotate(onStart, 2.0f).SetLoops(1);
                    }
                }
                else if (myStatus == status.Under)
                {
                    if (!Opened)
                    {
                        Opened = !Opened;
                        transform.DOLocalRotate(underGoal, 3.0f).SetLoops(1);
                    }
                    else
                    {
                        Opened = !Opened;
                        transform.DOLocalRotate(underStart, 3.0f).SetLoops(1);
                    }
                }
            }
               
            yield return new WaitForSeconds(3);
        }
    }
}
