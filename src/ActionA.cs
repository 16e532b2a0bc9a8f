/*
 * Charges a dash while Q is held and launches the Rigidbody along the camera's centre ray when Q
 * is released. Each held frame adds 0.1 to the charge, up to 200, and draws a line from this
 * object along the view direction, 1/10 of the charge long. The hold also starts a squash tween.
 * On key-up the tween is killed, the scale is restored, force = direction × charge × power is
 * applied, and the charge and line are reset.
 */
using UnityEngine;
using DG.Tweening;
//回避行動を行うスクリプト
public class ActionA : MonoBehaviour
{
    //回避行動する時に、直接代入する値
    public float power = 5;
    Rigidbody m_Physics;

    //チャージした量
    float chargePower;

    //回避方向×回避power(回避を行うときの力）
    Vector3 actionPower;

    //レーザーポインター
    LineRenderer lineRenderer;
    // Start is called before the first frame update
    void Start()
    {
        // Start must run before Update because Update relies on these two components and on the
        // line starting hidden.
        m_Physics = this.GetComponent<Rigidbody>();
        lineRenderer = this.GetComponent<LineRenderer>();
        lineRenderer.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        //画面の真ん中のピクセルを取得
        int Width = Screen.width / 2;
        int Height = Screen.height / 2;
        //カメラからZ方向0.1に伸びるRayを設定
        Vector3 pixel = new Vector3(Width, Height, 0.1f);
        //RayにpixelとZ方向（0.1）を代入
        Ray ray = Camera.main.ScreenPointToRay(pixel);
        //rayを可視化する　↑のヒエラルキーにあるDebugをONにしないと見えない。
        // 伸ばすのはプレイヤー位置から。rayの方向からではないので
        // 画面中心からray*100の位置（at画面中心から100の位置）を指している
        Debug.DrawRay(this.transform.position, ray.direction * 100, Color.green);
        // The charge grows per frame, not per second, so reaching the 200 cap takes 2000 held
        // frames whatever the frame rate.
        if (Input.GetKey(KeyCode.Q))
        {//Qキーを押したとき
            lineRenderer.enabled = true;
            //入力されたらチャージ量を増やす
            chargePower += 0.1f;
            //レーザーポインターの始点をプレイヤー位置から
            lineRenderer.SetPosition(0, this.gameObject.transform.position);
            //レーザーポインターの終点を、チャージの強さ/10の大きさで指定
            lineRenderer.SetPosition(1, this.transform.position + ray.direction * chargePower / 10);
            //待機状態に変更中に変わるアニメーション
            transform.DOScale(new Vector3(1, 0.2f, 1), 10);
            //チャージ量が200で固定
            if (chargePower >= 200)
            {
                // The clamp comes after the line is drawn, so on the frame the cap is crossed the
                // pointer uses the unclamped 200.1.
                chargePower = 200;
            }
        }
        //Qキーを離したとき
        if (Input.GetKeyUp(KeyCode.Q))
        {

            //アニメーションを消滅させる
            transform.DOKill();
            //プレイヤーの見た目を元に戻す
            transform.localScale = new Vector3(1, 1, 1);
            //回避の力 = 回避方向×チャージ量*回避の強さ
            actionPower = ray.direction * chargePower * power;
            // ray.direction is unit length, so with power 5 a full charge of 200 pushes with
            // magnitude 1000 and a one-frame tap pushes with 0.5.
            m_Physics.AddForce(actionPower);
            Debug.Log(ray.direction * chargePower);
            //チャージ量を０に戻す
            chargePower = 0;
            //レーザーポインターを消す
            lineRenderer.enabled = false;
        }

    }
}
