/*
 * Waits one second, shrinks this object to zero over 0.3 seconds, then destroys it.
 */
using UnityEngine;
using DG.Tweening;
public class EnemyDeath_Dalmemex : MonoBehaviour
{
    void Start()
    {
        transform.DOScale(new Vector3(0, 0, 0), 0.3f).SetDelay(1.0f).OnComplete(() =>
        {
            Destroy(this.gameObject);
        });
    }

    void Update()
    {

    }
}
