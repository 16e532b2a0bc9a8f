/*
 * Breaks this object apart when its LifeResource raises the responce flag. If canBreak is set, the
 * player is knocked back, a life orb may spawn and a sound cue plays. An optional hidden object is
 * also shown. Each child is then handed to physics with a random push and shrunk to zero over two
 * seconds before it is destroyed. Children are detached before this object is destroyed so they
 * can finish falling and shrinking on their own.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.AI;
using DG.Tweening;
using CriWare;
public class BreakFloor : MonoBehaviour
{
    LifeResource lifeResource;
    public float power = 500;
    [SerializeField]
    GameObject appearObj;
    public bool canBreak = true;
    //プレイヤー処理
    [SerializeField]
    GameObject player;


    [Header("FloorAtomSource")]
    [SerializeField] CriAtomSource audio;
    BreakKnockBack bKB;
    LifeOrbGenerator lifeOrbS;
    // Use this for initialization
    void Start()
    {
        lifeResource = this.GetComponent<LifeResource>();
        audio = player.GetComponent<CriAtomSource>();
        bKB = player.GetComponent<BreakKnockBack>();
        // The orb generator is optional; when it is absent lifeOrbS stays null and the check in
        // Update skips it.
        if(this.GetComponent<LifeOrbGenerator>()){
            lifeOrbS = this.GetComponent<LifeOrbGenerator>();
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (lifeResource.responce)
        {
            // The flag is cleared even when canBreak is false, so a hit on an unbreakable floor is
            // dropped, not kept for later.
            lifeResource.responce = false;

            if(canBreak){
                StartCoroutine(bKB.KnockBack(false, 0, true, 15, false, 0));
                if(lifeOrbS){
                    lifeOrbS.OrbGen(this.transform.position);
                }
                BreakSE(13);
                if(appearObj != null){
                    appearObj.SetActive(true);
                }
                Transform[] children = new Transform[this.transform.childCount];
                for (int i = 0; i < children.Length; i++)
                {
                    children[i] = this.transform.GetChild(i);
                    // The child is copied to a local because the lambda would otherwise capture
                    // the loop index and read whatever children[i] points to when the tween ends.
                    Transform child = children[i];
                    // Every child needs a Rigidbody. The push is random within ±power in x and z
                    // and only upward in y, from 0 to power.
                    children[i].GetComponent<Rigidbody>().isKinematic = false;
                    children[i].GetComponent<Rigidbody>().AddForce(Random.Range(-power, power), Random.Range(0, power), Random.Range(-power, power));
                    children[i].transform.DOScale(Vector3.zero,2).OnComplete(() => { Destroy(child.gameObject); });
                }
                this.gameObject.transform.DetachChildren();
                Destroy(this.gameObject);
            }

            
        }
    }

    private void BreakSE(int cueNum)
    {
        audio.cueSheet = "MATEL_SFX";
        audio = player.GetComponent<CriAtomSource>();
        audio.Play(cueNum);
    }
}
