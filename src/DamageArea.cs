using UnityEngine;
//敵等のダメージ判定範囲（骨など）に設置するスクリプト

public class DamageArea : MonoBehaviour
{
    //ダメージを受けるコライダー
    public Collider[] attackableColliders;
}
