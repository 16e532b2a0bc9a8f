/*
 * Rocks a gear every two seconds. Each time it snaps back to (0,-90,0) and then turns to +180 or
 * -180 degrees around Z with equal chance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// ギアをランダムな向きに回し続ける。
/// </summary>
public class GearMoveBrivaria : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(MoveLoop());
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// ギアを回転させる
    /// </summary>
    /// <returns></returns>
    public IEnumerator MoveLoop()
    {
        while (true)
        {
            int coin = Random.Range(0, 2);
            int angle = 180;
            if (coin == 0) angle *= -1;

            transform.DOLocalRotate(new Vector3(0, -90, 0), 0).SetLoops(1);
            transform.DOLocalRotate(new Vector3(0, -90, angle), 2).SetLoops(1);

            // The wait equals the tween length, so each turn finishes before the next snap.
            yield return new WaitForSeconds(2);
        }
    }
}
