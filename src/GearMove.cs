using CriWare;
using DG.Tweening;
using UnityEngine;
public class GearMove : MonoBehaviour
{
    Vector3 fRot;
    // Start is called before the first frame update

    [SerializeField]
    CriAtomSource audio;
    /// <summary>
    /// Stores the starting angle so every GearControl cycle turns from the same rest pose.
    /// </summary>
    void Start()
    {
        fRot = transform.localEulerAngles;
        audio = GetComponent<CriAtomSource>();
        GearSE(23);
        GearControl();

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void GearControl()
    {
        audio.Pause(false);
        transform.localEulerAngles = fRot;
        Vector3 targetRot = transform.localEulerAngles;
        // steps runs 1 to 8, so the gear turns 45 to 360 degrees in 1.5 to 12 seconds.
        int steps = Random.Range(1,9);
        int wTime = 5;
        // Random.Range with ints excludes the top, giving -1, 0 or 1; 0 is rerolled so the gear
        // always turns.
        int LorR = Random.Range(-1,2);
        while(LorR == 0)
        {
            LorR = Random.Range(-1,2);
        }
        targetRot.z = steps * 45 * LorR;
        transform.DOLocalRotate(targetRot,steps * 1.5f,RotateMode.FastBeyond360)
        .SetEase(Ease.OutBounce)
        .OnComplete(() => 
        {
            audio.Pause(true);
            // Waits five seconds, then restarts the cycle with a new random turn.
            Invoke("GearControl",wTime);
        });
    }

    private void GearSE(int cueNum)
    {
        if(audio)
        {
            audio.cueSheet = "Enemy_SFX";
            audio = (CriAtomSource)GetComponent("CriAtomSource");
            audio.Play(cueNum);
        }
    }
}
