/*
 * Watches a LifeResource and, on the first frame its responce flag is set, starts a one-time
 * boss-defeat sequence: it raises the virtual camera's priority, stretches this object to Y scale
 * 150 over half a second and disables the character controller. Five seconds later HeartSE plays
 * cue 19 and AllBreak flings every object in objs outward from this transform. Ten seconds after
 * the trigger the clear canvas is shown. The check flag keeps the sequence from starting again on
 * later frames.
 */
using UnityEngine;
using DG.Tweening;
using Cinemachine;
using CriWare;

public class BossHeartBreak : MonoBehaviour
{
    [SerializeField] private LifeResource lr;
    [SerializeField] private GameObject[] objs;
    [SerializeField] private float pow;
    private bool check = false;
    [SerializeField] CinemachineVirtualCamera cvc;
    [SerializeField] GameObject clearCanvas;

    [SerializeField] private CharaCont_Manager charaCont;

    [Header("HeartAtomSource")]
    [SerializeField] private CriAtomSource cas;

    [Header("UISE")]
    [SerializeField] private UISE uise;

    // Update is called once per frame
    void Update()
    {
        if (lr.responce && !check) 
        {
            if (uise)
            {
                uise.bossAisacInt = 4;
            }
            check = true;
            // A priority of 10000 lets cvc outrank virtual cameras with lower priorities.
            cvc.Priority = 10000;
            transform.DOScaleY(150, 0.5f);
            charaCont.enabled = false;
            DOVirtual.DelayedCall(5.0f, () =>
            {
                HeartSE(19);
                AllBreak();
            });
            DOVirtual.DelayedCall(10.0f, () =>
            {
                clearCanvas.SetActive(true);
            });
        }
    }

    public void AllBreak()
    {
        // Every listed object is detached and made non-static before any force is applied, so
        // objects parented to one another still fly apart on their own.
        foreach(var i in objs)
        {
            if(i != null)
            {
                i.transform.parent = null;
                i.isStatic = false;
            }
        }
        foreach (GameObject i in objs)
        {
            if (i != null)
            {
                // Inactive objects are destroyed at once instead of being flung.
                if (i.activeSelf) 
                {
                    // Example: with this object at the origin and a piece at (0,0,10), dir is
                    // (0,0,1), so the piece gets force pow along +z and torque pow/2 about the z
                    // axis.
                    Vector3 dir = (i.transform.position - transform.position).normalized;
                    i.transform.parent = null;
                    if (i.GetComponent<Collider>()) { i.GetComponent<Collider>().enabled = false; }
                    if (!i.GetComponent<Rigidbody>()) { i.AddComponent<Rigidbody>(); }
                    i.GetComponent<Rigidbody>().AddForce(dir * pow);
                    i.GetComponent<Rigidbody>().AddTorque(dir * pow / 2);
                    // Each piece shrinks to nothing over ten seconds and is destroyed when the
                    // tween ends.
                    i.transform.DOScale(Vector3.zero, 10.0f).OnComplete(() => { Destroy(i); });
                }
                else
                {
                    Destroy(i.gameObject);
                }
            }
        }
    }
    public void HeartSE(int cueNum)
    {
        if (cas)
        {
            if (uise)
            {
                // The uise values are changed only when a CriAtomSource was assigned, just before
                // the cue starts.
                uise.bossAisacInt = 5;
            }
            if (uise)
            {
                uise.bossAisacFloat = 0;
            }
            // The assigned source only gates playback; the cue plays from the CriAtomSource on
            // this same object.
            cas = GetComponent<CriAtomSource>();
            cas.cueSheet = "Enemy_SFX";
            cas.Play(cueNum);
        }
    }
}
