/*
 * Plays a footstep sound on the matel object, picking the cue sheet and cue from that object's
 * tag, but only while the character controller reports ground contact. Every frame it copies the
 * master volume from the CriOperater on soundManeger into bus 0's send level of the current audio
 * source.
 */
using UnityEngine;
using CriWare;

public class CriMATELManager : MonoBehaviour
{
    [Header("CRIWARESuperviser")]
    public GameObject soundManeger;
    private CriOperater mainSpeaker;

    [Header("MATEL")]
    public GameObject matel;
    private CriAtomSource audio;

    [Header("CharaCont_Manager")]
    [SerializeField] private CharaCont_Manager ccm;

    private float sendLevel = 1.0f;

    void Start()
    {
        //CRIWARE連結
        mainSpeaker = soundManeger.GetComponent<CriOperater>();
        sendLevel = mainSpeaker.mainVolumeControll();
        // The as cast leaves audio null if this object has no CriAtomSource.
        audio = GetComponent("CriAtomSource") as CriAtomSource;
    }

    void Update()
    {
        sendLevel = mainSpeaker.mainVolumeControll();
        // Because StepSound reassigns audio, after the first step the send level goes to matel's
        // source instead of this object's own.
        audio.SetBusSendLevel(0, sendLevel);
    }

    public void StepSound()
    {
        // If the tag is none of the three, no sound plays.
        if (ccm.exGround)
        {
            // audio is switched to matel's source before the cue sheet is set on it.
            // Metal plays cue 5; rubber and glass both play cue 7.
            if (matel.tag == "METAL")
            {
                audio = matel.GetComponent<CriAtomSource>();
                audio.cueSheet = "Metal_SFX";
                audio.Play(5);
            }
            if (matel.tag == "RUBBER")
            {
                audio = matel.GetComponent<CriAtomSource>();
                audio.cueSheet = "Rubber_SFX";
                audio.Play(7);
            }
            if (matel.tag == "GLASS")
            {
                audio = matel.GetComponent<CriAtomSource>();
                audio.cueSheet = "Glass_SFX";
                audio.Play(7);
            }
        }
    }
}
