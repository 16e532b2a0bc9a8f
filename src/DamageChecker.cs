/*
 * Placed on the player's bones. When a bone stays in a collider that its DamageArea lists as
 * attackable, the root's PlayerMove is knocked back and a blinking coroutine starts. The damage
 * flag blocks further hits until the blinking ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
//プレイヤーの骨などに設置してダメージ判定に使うスクリプト

public class DamageChecker : MonoBehaviour
{
    //プレイヤーのコライダー
    CapsuleCollider cc;
    //被ダメジ判定
    bool damage;
    /// <summary>
    /// Current blink interval in seconds; it is set to 0.5 on each hit and shrinks while damage is
    /// true.
    /// </summary>
    float checktime;

    // Use this for initialization
    void Start()
    {
        cc = GetComponent<CapsuleCollider>();
    }


    void OnTriggerStay(Collider other)
    {
        //敵（DamageAreaを持っていて被ダメ判定中ではない）に触れたかどうか判定
        if (other.transform.gameObject.GetComponent<DamageArea>() && !damage)
        {
            DamageArea damageArea = other.transform.gameObject.GetComponent<DamageArea>();
            for (int i = 0; i < damageArea.attackableColliders.Length; i++)
            {
                // Only colliders listed in attackableColliders count, even if the DamageArea
                // object carries other colliders.
                if (damageArea.attackableColliders[i] == other)
                {
                    //他の骨フィールドにある変数を変える
                    transform.root.transform.GetComponent<PlayerMove>().KnockBack(other.transform.position, 0.001f, 500000.0f);
                    damage = true;
                    checktime = 0.5f;
                    StartCoroutine(DamageAction());
                    return;
                }
            }
        }
    }

    //被ダメ判定中は点滅するコルーチン
    IEnumerator DamageAction()
    {
        while (damage)
        {
            //レンダリングの切り替え
            GetComponent<SkinnedMeshRenderer>().enabled = !GetComponent<SkinnedMeshRenderer>().enabled;

            //終了条件
            if (checktime <= 0 && GetComponent<SkinnedMeshRenderer>().enabled) { damage = false; }
            // The interval goes 0.5, 0.4, 0.32, 0.256 and so on, losing a fifth each time, but at
            // least 0.01. The loop ends only once checktime is zero or less on a toggle that left
            // the mesh visible.
            yield return new WaitForSeconds(checktime);
            //徐々に点滅の間隔を狭める
            checktime -= Mathf.Max(checktime / 5.0f,0.01f);
        }
    }
}
