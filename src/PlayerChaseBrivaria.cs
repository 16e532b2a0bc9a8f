using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Rolls toward the player's position in repeated turn-then-move cycles, each cycle sampling the
/// player only once at its start.
/// </summary>
public class PlayerChaseBrivaria : MonoBehaviour
{
    #region!! 転がり歩きスクリプト !!

    public GameObject player;
    [SerializeField] private float walkTime;

    private void Start()
    {
        StartCoroutine(Chasing());
    }

    private void Update()
    {
    }

    public IEnumerator Chasing()
    {
        while (true)
        {
            #region - ロジック・物理処理 -

            var mPos = transform.position;
            var pPos = player.transform.position;

            // Aims using the angle of the offset in the ground (X/Z) plane; Mathf.Rad2Deg converts radians to
            // degrees, so an offset of (1,1) gives 45, negated to -45.
            transform.DOLocalRotate(
                    new Vector3(-90, Mathf.Atan2((mPos - pPos).normalized.z, (mPos - pPos).normalized.x) * Mathf.Rad2Deg * -1, 0),
                    3, RotateMode.Fast)
                .SetLoops(1, LoopType.Restart);
            // Matches the 3-second rotate tween so the move starts only after turning finishes.
            yield return new WaitForSeconds(3);
            // Travel time scales with distance: 4 units apart with walkTime 0.5 takes 2 seconds. Y
            // stays at the current height so it never climbs toward the player.
            transform.DOMove(new Vector3(pPos.x, mPos.y, pPos.z), Vector3.Distance(mPos, pPos) * walkTime);
            // The wait repeats the tween duration so the next cycle does not start a second move
            // on top of this one.
            yield return new WaitForSeconds(Vector3.Distance(mPos,pPos)*walkTime);
            
            #endregion
        }
    }

    #endregion
}
