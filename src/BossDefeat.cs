/*
 * Watches a LifeResource each frame and runs a defeat sequence once, when its direct and responce
 * flags are both true. On that frame it raises the virtual camera's priority, plays a heart cue,
 * and sets the player's bossAisacInt to 4. Five seconds later, BreakAction plays another cue,
 * turns off colliders on the hidden objects, and detaches the burst objects. It then throws them
 * outward with physics while shrinking them away, and shows the clear text after a further five
 * seconds.
 */
using CriWare;
using Cinemachine;
using DG.Tweening;
using UnityEngine;

public class BossDefeat : MonoBehaviour
{
    // Life管理クラスの参照
    [SerializeField]
    private LifeResource lr;

    // 埋め込みオブジェクト
    [SerializeField]
    private GameObject[] hideObjects;

    // 飛ぶオブジェクト
    [SerializeField]
    private GameObject[] burstObjects;
    [SerializeField]
    private float burstPower;

    // ボスを倒したか
    private bool defeat = false;

    // 変更するカメラ参照
    [SerializeField]
    private CinemachineVirtualCamera cvc;

    // クリアテキスト
    [SerializeField]
    private GameObject clearText;

    // CriAtomSource
    [Header("HeartCriAtomSource")]
    [SerializeField]
    private CriAtomSource cas;

    [SerializeField]
    private UISE player;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(lr.direct && lr.responce && !defeat)
        {
            // The flag is set first so this block runs only once. Without it, another BreakAction
            // would be scheduled on every frame while both flags stay true.
            defeat = true;
            cvc.Priority = 3000;
            BossHeartSE(25);
            player.bossAisacInt = 4;

            // Invoke looks up the method by its string name, so renaming BreakAction would stop
            // this call without any compile error.
            Invoke("BreakAction", 5.0f);
        }
    }

    public void BreakAction()
    {
        BossHeartSE(19);
        player.bossAisacInt = 5;
        // 隠してたもの
        foreach (var item in hideObjects)
        {
            if (item != null)
            {
                if(item.activeSelf)
                {
                    if(item.GetComponent<Collider>())
                    {
                        item.GetComponent<Collider>().enabled = false;
                    }
                }
                
            }
        }   

        // 飛ぶオブジェクト
        foreach (var item in burstObjects)
        {
            if (item != null)
            {
                item.transform.parent = null;
                item.isStatic = false;
            }
        }

        foreach(var item in burstObjects)
        {
            if(item != null)
            {
                if (item.activeSelf)
                {
                    // The push points away from this object. An item sitting exactly at this
                    // object's position normalizes to zero and gets no force or torque.
                    var forceVector = (item.transform.position - transform.position).normalized;
                    item.transform.parent = null;
                    if(!item.GetComponent<Rigidbody>())
                    {
                        item.AddComponent<Rigidbody>();
                    }
                    item.GetComponent<Rigidbody>().AddForce(forceVector * burstPower);
                    // Torque uses the same direction at half the force's strength.
                    item.GetComponent<Rigidbody>().AddTorque(forceVector * burstPower / 2);

                    // The item shrinks to zero scale over ten seconds and is destroyed once the
                    // tween finishes.
                    item.transform.DOScale(Vector3.zero, 10.0f).OnComplete(() =>
                    {
                        Destroy(item);
                    });

                }
                else
                {
                    // Burst objects that are already inactive are destroyed at once instead of
                    // being thrown.
                    Destroy(item.gameObject);
                }
            }
        }

        DOVirtual.DelayedCall(5.0f, () =>
        {
            clearText.SetActive(true);
        });
        
    }

    private void BossHeartSE(int cueNum)
    {
        // The source is fetched again from this object on every call, which replaces whatever was
        // assigned to cas in the inspector.
        cas = GetComponent<CriAtomSource>();
        cas.cueSheet = "Enemy_SFX";
        cas.Play(cueNum);
    }
}
