/*
 * Drives one CRI source's send level and AISAC controls every frame from the master volume, the
 * pause flag and public fields that other code can set. It also plays UI and music cues on
 * request. Control 00 is 0.22 while paused. Control 01 eases between 0.4 and 0.6 by wind state.
 * Controls 02 and 05 ease by pipe state. bossAisacInt raises control 04 toward a per-stage ceiling
 * or pushes control 05.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using CriWare;
using DG.Tweening;

public class UISE : MonoBehaviour
{
    [Header("CRIWARESuperviser")]
    [SerializeField] GameObject soundManager;
    public CriAtomSource cas;
    CriOperater mainSpeaker;

    float sendLevel = 1.0f;

    [Header("PauseUI")]
    [SerializeField] PauseUI pui;
    [Header("BgmAisacFloat")]
    [SerializeField] float bgmAisacFloat;
    [Header("windAisacPassIn")]
    public bool windAisacPassIn = false;
    public bool pipeAisac = true;
    public float pipeAisacFloat = 0.4f;
    public float bossAisacFloat = 0.0f;
    public int bossAisacInt = 1;
    void Start()
    {
        mainSpeaker = soundManager.GetComponent<CriOperater>();
        sendLevel = mainSpeaker.mainVolumeControll();
        cas.SetBusSendLevel(0, sendLevel);
    }

    void Update()
    {
        sendLevel = mainSpeaker.mainVolumeControll();
        cas.SetBusSendLevel(0, sendLevel);

        if (pui.OnPause)
        {
            cas.SetAisacControl("AisacControl_00", 0.22f);
        }
        else
        {
            cas.SetAisacControl("AisacControl_00", 0.0f);
        }

        if (bgmAisacFloat > 0.4f && windAisacPassIn)
        {
            // The step is per frame, not per second: going from 0.6 down to 0.4 takes about 200
            // frames. The value can overshoot the bound by up to one step.
            bgmAisacFloat -= 1.0f / 1000.0f;
            cas.SetAisacControl("AisacControl_01", bgmAisacFloat);
        }
        else if (bgmAisacFloat < 0.6f && !windAisacPassIn)
        {
            bgmAisacFloat += 1.0f / 1000.0f;
            cas.SetAisacControl("AisacControl_01", bgmAisacFloat);
        }

        if (pipeAisac  && pipeAisacFloat > 0.4)
        {
            // At 1/5000 per frame, the 0.4 to 0.6 range takes about 1000 frames.
            pipeAisacFloat -= 1.0f / 5000.0f;
            cas.SetAisacControl("AisacControl_02", pipeAisacFloat);
            cas.SetAisacControl("AisacControl_05", pipeAisacFloat);
        }
        else if (!pipeAisac && pipeAisacFloat < 0.6)
        {
            pipeAisacFloat += 1.0f / 5000.0f;
            cas.SetAisacControl("AisacControl_02", pipeAisacFloat);
            cas.SetAisacControl("AisacControl_05", pipeAisacFloat);
        }
                // Stage 0 silences control 04 but keeps bossAisacFloat, so a later stage resumes
                // from the stored value. Stages 1 to 3 only raise the value, to 0.4, 0.7 and 0.95.
                if (bossAisacInt == 0)
        {
            cas.SetAisacControl("AisacControl_04", 0.0f);
        }
        else if (bossAisacInt == 1 && bossAisacFloat < 0.4)
        {
            bossAisacFloat += 1.0f / 5000.0f;
            cas.SetAisacControl("AisacControl_04", bossAisacFloat);
        }
        else if  (bossAisacInt==2 && bossAisacFloat < 0.7)
        {
            bossAisacFloat += 1.0f / 5000.0f;
            cas.SetAisacControl("AisacControl_04", bossAisacFloat);
        }
        else if (bossAisacInt == 3 && bossAisacFloat < 0.95)
        {
            bossAisacFloat += 1.0f / 5000.0f;
            cas.SetAisacControl("AisacControl_04", bossAisacFloat);
        }
        else if (bossAisacInt == 4 && pipeAisacFloat > 0.4)
        {
            // This runs in the same frame as the pipe block above. With pipeAisac true and stage
            // 4, pipeAisacFloat drops by 1/5000 + 3/5000 = 0.0008 per frame while above 0.4.
            pipeAisacFloat -= 3.0f / 5000.0f;
            cas.SetAisacControl("AisacControl_05", pipeAisacFloat);
        }
        else if (bossAisacInt == 5 && pipeAisacFloat < 0.6)
        {
            pipeAisacFloat += 3.0f / 5000.0f;
            cas.SetAisacControl("AisacControl_05", pipeAisacFloat);
        }
    }

    public void UserInterfaceSE(int cueNum)
    {
        // cas is reassigned to this object's source before the cue sheet is set on it.
        cas = GetComponent<CriAtomSource>();
        cas.cueSheet = "MATEL_SFX";
        cas.Play(cueNum);
    }

    public void BackGroundMusic(int cueNum)
    {
        // UI sounds and music share this one source, so each call replaces the cue sheet the other
        // set before it plays.
        cas = GetComponent<CriAtomSource>();
        cas.cueSheet = "MATEL_MUSIC";
        cas.Play(cueNum);
    }
}
