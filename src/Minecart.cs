/*
 * Lets the player ride the cart along a dolly path. While the ray hits a stopped, empty cart, a
 * left click sets the dolly speed, puts the player 3 units above the cart and starts the ride.
 * During the ride the player is moved each frame by the cart's own movement. A left click once
 * getOn has run out, or the cart coming to rest, drops the player 10 units to the side in x and
 * starts DestroyMineCart. MineCartPos is refreshed at the end of every Update, so each frame
 * compares against the one before.
 */
using System.Collections;
using Cinemachine;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Minecart : MonoBehaviour
{
    public CinemachineDollyCart cinemachineDollyCart;
    [SerializeField]
    RayHitColider rayHitColider;
    public bool isRide = false;
    [Header("トロッコのスピード")]
    [SerializeField]
    float speed = 5;
    //取っ手を掴んだ時に止まってしまうのでその対策
    float getOn = 3f;

    [Header("トロッコ関連のUI")]
    public Text displayUI;//レイキャストが当たっているときに表示するUI


    [Header("プレイヤー")]
    public GameObject Player;

    public Ray rayPlayer;
    private Vector3 MineCartPos;
    void Start()
    {
        MineCartPos = this.transform.position;
        // This replaces any RayHitColider assigned in the Inspector with the one on this object.
        rayHitColider = GetComponent<RayHitColider>();
        cinemachineDollyCart.m_Speed = 0;
        cinemachineDollyCart.m_Position = 0;
    }

    void Update()
    {

        if (rayHitColider.hit && !isRide && cinemachineDollyCart.m_Speed == 0)
        {//レイキャストが当たっていて、乗っていなくてスピードが0のとき
         //左クリックでトロッコに乗れる
            displayUI.text = "左クリックでトロッコに乗る";
            if (Input.GetMouseButtonDown(0))
            {//トロッコに乗る
                displayUI.text = "";
                // One second must pass before a click can get the player off, so the boarding
                // click cannot also end the ride.
                getOn = 1;
                cinemachineDollyCart.m_Speed = speed;
                Player.transform.position = new Vector3(this.transform.position.x,this.transform.position.y+3,this.transform.position.z);
                isRide = true;
            }
        }
        else
        {
            displayUI.text = "";
        }

        if (isRide)
        {//トロッコに乗っているとき

            getOn -= Time.deltaTime;


            // This is the cart's movement since the previous frame, and the player is moved by the
            // same amount.
            Player.transform.position -=  MineCartPos - this.transform.position;


            displayUI.text = "左クリックでトロッコから降りる\nマウスクリックでスキップ";
            if (Input.GetMouseButtonDown(0)&&getOn<=0)
            {//トロッコから降りる
                Debug.Log("途中");
                displayUI.text = "";
                Player.transform.position = new Vector3(this.transform.position.x + 10, this.transform.position.y + 2, this.transform.position.z);
                isRide = false;
                StartCoroutine("DestroyMineCart");
            }
            if (Input.GetMouseButtonDown(2))
            {//ホイールクリックでトロッコの最後に飛んで行ける
                Debug.Log("スキップ");
                displayUI.text = "";
                // A very large speed moves the cart far along the path at once, which skips the
                // rest of the ride.
                cinemachineDollyCart.m_Speed = 10000;
            }
        }

        // Before the ride, getOn is 3 and keeps the cart alive. Once it has run down, a stationary
        // cart with the player aboard is treated as having arrived, and the coroutine starts once.
        if ((this.transform.position-MineCartPos)==Vector3.zero&&getOn <= 0)
        {//トロッコがマップの最後まで到達したら
          if(isRide){//乗っていたら
                Player.transform.position = new Vector3(this.transform.position.x + 10, this.transform.position.y + 2, this.transform.position.z);
                isRide = false;

                StartCoroutine("DestroyMineCart");
            }
           
        }
        MineCartPos = this.transform.position;
    }

    IEnumerator DestroyMineCart()
    {//トロッコが移動しきったら
        cinemachineDollyCart.m_Speed = 3;
        //揺らす
        this.transform.DOShakePosition(3.2f, 0.1f);
        Destroy(this.gameObject,3.1f);
        //トロッコの子付を外す
        yield return new WaitForSeconds(3f);
        // A speed of -10000 sends the dolly far back along its path, and the cart's children are
        // then detached from the dolly.
        cinemachineDollyCart.m_Speed = -10000;
        cinemachineDollyCart.transform.DetachChildren();
    }
}
