/*
 * Runs a tutorial wall break. StartButton raises a Cinemachine camera's priority and moves the
 * player along five route points over four seconds. When the player comes within 5 units of this
 * object, every rigidbody under the wall parent is shrunk, unconstrained, given gravity and pushed
 * outward from the player. The camera priority is then dropped and this component destroys itself,
 * so the break happens once.
 */
using Cinemachine;
using DG.Tweening;
using UnityEngine;

public class TutrialBreak : MonoBehaviour
{
    [SerializeField] private GameObject player;
    [SerializeField] private GameObject wallParent;
    private Rigidbody[] rbs = new Rigidbody[0];
    [SerializeField] private Transform[] routes = new Transform[5];
    [SerializeField] private CinemachineVirtualCamera breakCam;
    private CriWare.CriAtomSource audio;

    // Start is called before the first frame update
    void Start()
    {
        // If the wall parent has no rigidbodies, this array is empty and the break loop does
        // nothing.
        rbs = wallParent.GetComponentsInChildren<Rigidbody>();
        audio = player.GetComponent<CriWare.CriAtomSource>();
    }

    public void StartButton()
    {
        breakCam.Priority = 50;
        player.transform.DOLocalPath(new[]
        {
            routes[0].position,
            routes[1].position,
            routes[2].position,
            routes[3].position,
            routes[4].position,
        }, 4f, PathType.CatmullRom, PathMode.Full3D , 10);
    }

    // Update is called once per frame
    void Update()
    {
        if (Vector3.Distance(gameObject.transform.position, player.transform.position) < 5)
        {
            BreakSE(12);

            foreach (Rigidbody rb in rbs)
            {
                rb.gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                rb.constraints = RigidbodyConstraints.None;
                rb.useGravity = true;
                rb.AddExplosionForce(300, player.transform.position, 10);

                // Each piece starts shrinking 0.7 seconds after the blast and is destroyed when it
                // reaches zero scale, about 1.7 seconds in.
                rb.gameObject.transform.DOScale(new Vector3(0, 0, 0), 1f).SetDelay(0.7f).OnComplete(() =>
                {
                    Destroy(rb.gameObject);
                });
            }

            breakCam.Priority = 0;
            Destroy(this);
        }
    }

    private void BreakSE(int cueNum)
    {
        audio.cueSheet = "MATEL_SFX";
        audio = player.GetComponent<CriWare.CriAtomSource>();
        audio.Play(cueNum);
    }
}
