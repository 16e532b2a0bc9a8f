using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Hip drop for the METAL-tagged player. Player_Manager has to be on the same object, and its
/// isJump is read as the grounded state.
/// </summary>
public class MetalAction : MonoBehaviour
{
  [Header("もちもち")]
  public GameObject Player;
  
  //落ち続けるための物理データを格納
  private Rigidbody rgb;

  [Header("生成する衝撃のプレファブ")]
  public GameObject Impact;

  [Header("ジャンプ後からヒップドロップ可能までの時間")]
  public float HipDropTime;

  [SerializeField]
  private GameObject power_Metal;

    [SerializeField]
    private float timeStaySky;

    public bool HipAttacked;
    public bool flag_Rubber;

    Player_Manager player_manager;


    // Start is called before the first frame update


    void Start()
    {

    rgb = GetComponent<Rigidbody>();

    player_manager = GetComponent<Player_Manager>();

    }


    // Update is called once per frame
    void Update()
    {
        //メタルの時にだけ効果がある．
        if (gameObject.CompareTag("METAL"))
        {

            //床に当たっている時ジャンプできる．
            if (player_manager.isJump)
            {

                // Touching ground resets the airtime, so a hip drop always needs a fresh
                // HipDropTime of falling.
                timeStaySky = 0;


                // On landing after a hip drop, another downward push is applied and a second
                // shockwave starts; the return skips the jump check for that frame.
                if (HipAttacked)
                {

                    // The downward speed is twice Jump. For example, Jump 5 gives 10 units per
                    // second downward.
                    player_manager.rgb.velocity = Vector3.down * player_manager.Jump * 2;

                    StopAllCoroutines();
                    StartCoroutine(MetalPowerGraph());

                    HipAttacked = false;
                    return;
                }

                //ゴム持ち状態ならゴムジャンプになる．
                if (Input.GetKeyDown(KeyCode.Space) && flag_Rubber)
                {
                    player_manager.RubberJump();
                }
            }
            else
            {
                //メタル時・落ち続けている間に時間を加算
                timeStaySky += Time.deltaTime;

                //LeftShiftキー入力＆落ち続けている時間が制限時間より多い時ヒップドロップ実行
                if (Input.GetKeyDown(KeyCode.LeftShift) && timeStaySky >= HipDropTime)
                {
                    //ヒップアタック状態かどうかのフラグを真にする
                    HipAttacked = true;

                    //ヒップアタックをするので，制限時間をリセットする．
                    timeStaySky = -2;

                    //落ちる速度を０にリセットする
                    player_manager.rgb.velocity = Vector3.zero;
                    // The zero assignment above is overwritten at once; only this downward
                    // velocity takes effect.
                    player_manager.rgb.velocity = Vector3.down * player_manager.Jump * 2;

                        // A shockwave starts in the air as well as on landing.
                        StartCoroutine(MetalPowerGraph());
                }
            }
        }
    }

    //メタルの処理
    public void METALAction()
    {

    }

    //衝撃波の実装

    //衝撃波をセットし，0.2秒後，非アクティブにする
    public IEnumerator MetalPowerGraph()
    {
        Debug.Log("PP");
        // The shockwave grows to 4×1×4 over 0.2 s, then snaps back to 0 width and is hidden.
        // A landing stops the one started in the air, so that one cannot hide it early.
        power_Metal.SetActive(true);
        power_Metal.transform.DOScale(new Vector3(4, 1, 4), 0.2f);

        yield return new WaitForSeconds(0.2f);

        power_Metal.transform.localScale = new Vector3(0, 1, 0);

        power_Metal.SetActive(false);

        yield break;
    }
}
