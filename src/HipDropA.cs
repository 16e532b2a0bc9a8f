using UnityEngine;
using DG.Tweening;

public class HipDropA : MonoBehaviour
{
    private Rigidbody rigidbody;
    public GameObject particleObject;

    // Start is called before the first frame update
    void Start()
    {
        rigidbody = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        //eキーを押上ヒップドロップの処理
        if (Input.GetKeyDown(KeyCode.E))
        {
            // A relative move of zero does not change the position. It only starts a 0.3 second
            // tween.
            transform.DOLocalMove(new Vector3(0, 0, 0), 0.3f).SetRelative();
            //0.3秒足らずに下に落とす処理
            rigidbody.AddForce(transform.up * -400);
            //0.5秒後にパーティクル生成
            Invoke("GenerateP", 0.5f);
        }
    }

    //ノックバックのパーティクル処理
    private void GenerateP()
    {
        // The particle spawns one unit below the pivot.
        Vector3 Posi = new Vector3(transform.position.x, transform.position.y- 1, transform.position.z);
        Instantiate(particleObject, Posi, Quaternion.identity);
    }
}
