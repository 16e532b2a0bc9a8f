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
            int numd = Random.Range(0, 2);
            int base_ = 180;
            if (numd == 0) base_ *= -1;

            transform.DOLocalRotate(new Vector3(0, -90, 0), 0).SetLoops(1);
            transform.DOLocalRotate(new Vector3(0, -90, base_), 2).SetLoops(1);

            yield return new WaitForSeconds(2);
        }
    }
}
