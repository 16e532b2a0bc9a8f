/*
 * Shows how many items are still needed while the ray hits this incinerator, and at zero lets a
 * left click spawn a mine cart. IncineratorInObj lowers the count. On click, an existing object
 * named "torokko(Clone)" is destroyed and a new cart is placed 3 units below and 5 units ahead in
 * z. The cart is linked to the dolly cart on MineCartManager and to the player. It is reset to the
 * start of the path and made a child of the manager.
 */
using UnityEngine;
using Cinemachine;
using UnityEngine.UI;

public class Incinerator : MonoBehaviour
{
    [Header("必要な個数")]
    public int collectItem = 5;
    [SerializeField]
    Text DisplayUI;
    [SerializeField]
    RayHitColider rayHitColider;
    [Header("必要アイテムの名前")]
    public string collectItemName;
    //トロッコのオブジェクト
    [SerializeField]
    GameObject MineCartObj;

    [SerializeField]
    //MineCartManagerオブジェクト
    GameObject MineCartManager;

    [SerializeField]
    [Header("プレイヤー")]
    GameObject Player;
    void Start()
    {

    }


    // Update is called once per frame
    void Update()
    {

        if (rayHitColider.hit)
        {//焼却炉に触れているとき
            // The count only decreases, by one per accepted item, and stops at zero.
            if (collectItem != 0)
            {
                DisplayUI.text = "ゴミ袋があと"+collectItem.ToString() + "個必要だ";
            }
            if(collectItem==0)
            {
                DisplayUI.text = "トロッコが使えるようになった";
                if (Input.GetMouseButtonDown(0))
                {
                    // GameObject.Find returns at most one object, so one earlier cart with this
                    // exact name is removed per click.
                    Destroy(GameObject.Find("torokko(Clone)"));//トロッコ
                                                               //トロッコを使用できる

                    //焼却炉の位置を取得
                    var IPos = this.transform.position;
                    //焼却炉の少し前の位置を取得
                    var CPos = new Vector3(IPos.x,IPos.y-3, IPos.z + 5);

                    //トロッコを少し前の位置に生成
                    GameObject Cart = Instantiate(MineCartObj, CPos, Quaternion.identity);
                    //生成したトロッコにパスのマネージャーと仲良し
                    Cart.GetComponent<Minecart>().cinemachineDollyCart = MineCartManager.GetComponent<CinemachineDollyCart>();
                    //生成したトロッコにプレイヤーのオブジェクトを教える
                    Cart.GetComponent<Minecart>().Player = Player;
                    //生成したトロッコを巡回スタート位置に
                    Cart.GetComponent<Minecart>().cinemachineDollyCart.m_Position = 0;
                    //生成したトロッコをマネージャーの子供にさせる
                    Cart.transform.SetParent(MineCartManager.transform);
                }
            }
        }
        else
        {
            // The text is cleared on every frame without a hit, so the message only shows while
            // the ray touches the incinerator.
            DisplayUI.text = "";
        }
    }
}
