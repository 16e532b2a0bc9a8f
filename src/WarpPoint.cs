/*
 * Teleports any collider tagged METAL, RUBBER or GLASS that enters this trigger to the position
 * WarpTarget had at Start.
 */
using UnityEngine;

//ワープ
public class WarpPoint : MonoBehaviour
{
    [Header("確認用（実行時表示される）"), SerializeField]
    private Vector3 WarpPos;

    [Header("ワープ先オブジェクト入れ場"), SerializeField]
    private GameObject WarpTarget;

    // Start is called before the first frame update
    void Start()
    {
        //ワープ位置を座標僕しておく
        if (WarpTarget)
        {
            // The destination is captured once, so moving WarpTarget later doesn't change it.
            // Without a target, WarpPos keeps its serialized value.
            WarpPos = WarpTarget.transform.position;
        }
    }

    /// <summary>
    /// Moves the transform of the collider that entered, which may be a child rather than the
    /// object carrying the Rigidbody.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        //アイテムがワープポイントにあたったら
        //Playerにもついているマテリアル固有タグ（追加項目）
        if (other.CompareTag("METAL") || other.CompareTag("RUBBER") || other.CompareTag("GLASS"))
        {
           //マテリアル固有タグがついたオブジェクトを指定された座標にワープさせる
           other.transform.position = WarpPos;
        }


    }
}
