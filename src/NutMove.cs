/*
 * Spins this object endlessly about its local Y axis at constant speed, one near-full turn every
 * 1.2 seconds.
 */
using DG.Tweening;
using UnityEngine;

public class NutMove : MonoBehaviour
{
    /// <summary>
    /// シーンが始まった(≒ナットが出る扉が発生する)と同時に無限軸回転
    /// </summary>
    void Start()
    {
        transform.DOLocalRotate(Vector3.up*359.99f, 1.2f,RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1,LoopType.Restart);
    }
}
