/*
 * Warps Player to warpPoint when an object tagged METAL, RUBBER or GLASS collides here: a
 * coroutine shrinks Player over a second with DOTween, moves it, grows it back, then waits five
 * seconds before WarpWait allows another warp.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class WarpScript : MonoBehaviour
{
    //ワープ先
    public Transform warpPoint;
    public GameObject Player;
    //リロード用ブール値
    private bool WarpWait = false;

    // Start is called before the first frame update
    void Start()
    {
        // The Transform itself is raised one unit once, so anything else reading warpPoint sees
        // the new height.
        warpPoint.position = new Vector3(warpPoint.position.x, warpPoint.position.y+1, warpPoint.position.z);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    //触れたときに
    private void OnCollisionEnter(Collision collision)
    {
        //鉄素材、ゴム素材またはガラス素材の時
        if ((collision.gameObject.tag == "METAL" || collision.gameObject.tag == "RUBBER" || collision.gameObject.tag == "GLASS") && WarpWait == false)
        {
            StartCoroutine("WarpPlayer");
        }
    }

    IEnumerator WarpPlayer()
    {
        // Set before the first yield, so collisions during the next six seconds start no second
        // warp.
        WarpWait = true;
        //ワープ位置にワープ
        Player.gameObject.transform.DOScale(new Vector3(0, 0, 0),1f);
        yield return new WaitForSeconds(1f);

        Player.gameObject.transform.position = warpPoint.position;
        Player.gameObject.transform.DOScale(new Vector3(1, 1, 1), 1f);


        //リロード
        yield return new WaitForSeconds(5f);
        WarpWait = false;
    }
}
