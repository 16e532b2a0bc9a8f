/*
 * Carries the mochi heart through a pipe when it enters this trigger while ccm.flag_Glass is set.
 * Player control is turned off, cvc takes the camera and the heart is made kinematic, then moved
 * along five target points over 15 seconds. On arrival it restores physics and control and
 * launches the heart upward. It also lowers the camera, activates revb, points fb at the exit, and
 * swaps the pipe sound for music cue 5 a second later.
 */
using Cinemachine;
using CriWare;
using DG.Tweening;
using UnityEngine;

public class IntoAreaMovePipe : MonoBehaviour
{
    [SerializeField]
    private GameObject mochiHeart;
    [SerializeField]
    private CharaCont_Manager ccm;
    [SerializeField]
    private GameObject[] targets;
    [SerializeField]
    private CinemachineVirtualCamera cvc;
    [SerializeField]
    private GameObject revb;
    [SerializeField]
    private FallBack fb;
    [SerializeField]
    private UISE player;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnTriggerEnter(Collider other) 
    {
        if(other.gameObject == mochiHeart)
        {
            if(ccm.flag_Glass)
            {
                // Control and physics stay off for the whole path, so nothing interferes with the
                // tween.
                ccm.enabled = false;
                cvc.Priority = 700;
                mochiHeart.GetComponent<Rigidbody>().isKinematic = true;
                PipeSE(24);
                player.pipeAisac = true;
                // Linear path through the five targets; the last point is raised by 0.5 units.
                mochiHeart.transform.DOPath(new Vector3[]{targets[0].transform.position,
                targets[1].transform.position,
                targets[2].transform.position,
                targets[3].transform.position,
                targets[4].transform.position + Vector3.up * 0.5f,},
                15,PathType.Linear,PathMode.Full3D) //移動
                .OnComplete(() => //移動終了
                {
                    // Moves the parent to where the heart ended and the heart, its child, back onto
                    // it, so body and heart are together at the exit once control returns.
                    mochiHeart.transform.parent.gameObject.transform.position = mochiHeart.transform.position;
                    mochiHeart.transform.position = mochiHeart.transform.parent.position;
                    // Physics is restored before AddForce so the upward push of 500 takes effect.
                    mochiHeart.GetComponent<Rigidbody>().isKinematic = false;
                    mochiHeart.GetComponent<Rigidbody>().AddForce(Vector3.up * 500);
                    ccm.enabled = true;
                    cvc.Priority = -100;
                    revb.SetActive(true);

                    // fb gets the exit position as its target and is moved to (0, 180, 0).
                    fb.target = mochiHeart.transform.position;
                    fb.gameObject.transform.position = new Vector3(0,180,0);
                    mochiHeart.GetComponent<CriAtomSource>().Stop();
                    player.cas.Stop();
                    PipeSE(20);
                    // The three one-second delayed calls run at about the same time: they clear
                    // the pipe audio flag, set the music sheet and play cue 5.
                    DOVirtual.DelayedCall(1,() => 
                    {
                        player.pipeAisac = false;
                    });
                    DOVirtual.DelayedCall(1,() => 
                    {
                        player.cas.cueSheet = "MATEL_MUSIC";
                    });
                    DOVirtual.DelayedCall(1,() => 
                    {
                        player.cas.Play(5);
                    });
                });
            }
        }
    }

    /// <summary>
    /// Plays a cue from the MATEL_SFX sheet on the heart's audio source: 24 on entry, 20 on exit.
    /// </summary>
    private void PipeSE(int cueNum)
    {
        mochiHeart.GetComponent<CriAtomSource>().cueSheet = "MATEL_SFX";
        mochiHeart.GetComponent<CriAtomSource>().Play(cueNum);
    }
}
