using UnityEngine;

/// <summary>
/// Shrinks every piece by a each frame and destroys this object once any piece's X scale falls
/// below 0.1.
/// </summary>
public class BrokenPieces : MonoBehaviour
{
    //サイズ変わってきた時にパリッと割れるような．

    //壊れたオブジェクトを格納
    [SerializeField]
    public GameObject[] Piceses;

    //減らすスケールを格納
    [SerializeField]
    private float a;
    //オブジェクトのスケール
    private Vector3 PiecesScals;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame


    void Update()
    {
        // The loop keeps indexing Piceses after Destroy, because Destroy takes effect at the end
        // of the frame.
        for (int i = 0; i < Piceses.Length; i++)
        {
            //オブジェクトのスケールから，格納したスケールを減らす．
            PiecesScals = Piceses[i].transform.localScale -= new Vector3(a, a, a);


            //もし，オブジェクトのスケールが0.1未満なら，オブジェクトを消す．
            if (Piceses[i].transform.localScale.x < 0.1)
            {
                // This destroys the holder object, not the piece itself.
                Destroy(this.gameObject);
            }
        }
    }


    //魔法や，ドラムロールで，使われる．
    public void DeleatPices()
    {
        // Adding makes a larger, so the pieces shrink faster and the holder goes sooner.
        a += 0.1f;
    }
}
