/*
 * A collectible chip with three phases: 0 unavailable, 1 available, 2 collected. It spins forever
 * and copies the sound manager's volume to its audio bus every frame. Once phase is 1, Update
 * keeps calling PhaseChange(1), which swaps the wire model for the chip, enables the pickup
 * collider and shows a glow for the first 8 seconds. An object with ChipNum touching the available
 * chip adds one to its count, triggers the UI animation, sound and particles, and moves the chip
 * to phase 2.
 */
using UnityEngine;
using DG.Tweening;

public class ChipGet : MonoBehaviour
{

    [SerializeField]
    private GameObject chip;
    [SerializeField]
    private GameObject wireChip;
    [SerializeField]
    private GameObject defParticle;
    [SerializeField]
    private GameObject getParticle;
    [SerializeField]
    private GameObject THhikari;

    /// <summary>
    /// Disabled in Start, so the chip cannot be picked up until PhaseChange(1) enables it.
    /// </summary>
    private Collider chipColiider;

    /// <summary>
    /// Set on the first pickup so further trigger contacts cannot count the chip twice.
    /// </summary>
    private bool getMe;
    /// <summary>
    /// Seconds spent in phase 1, summed by PhaseChange; it stops growing once it reaches 8.
    /// </summary>
    private float time;

    [Header("SE")]
    [SerializeField]
    private GameObject soundManager;
    [SerializeField]
    private CriWare.CriAtomSource cas;
    private CriOperater mainSpeaker;
    [SerializeField]
    private GameObject thUI;
    THchipUIAnimation thUIanimS;
    [Range(0, 2)]
    [Tooltip("0 = 入手不可, 1 = 入手可能, 2 = 入手済み")]
    public int phase;
    /// <summary>
    /// Refreshed from the sound manager in Start and every Update, then sent to bus 0 of cas.
    /// </summary>
    float sendLevel = 1;

    void Start()
    {
        chipColiider = GetComponent<SphereCollider>();
        chipColiider.enabled = false;

        mainSpeaker = soundManager.GetComponent<CriOperater>();
        sendLevel = mainSpeaker.mainVolumeControll();
        cas.SetBusSendLevel(0, sendLevel);

        // 360 degrees every 2 seconds; SetLoops(-1) repeats without end, and linear easing keeps
        // the speed even across loop boundaries.
        transform.DORotate(new Vector3(0, 360f, 0), 2f, RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear);
        thUIanimS = thUI.GetComponent<THchipUIAnimation>();
        // The glow is placed on the chip once, here, and stays hidden until phase 1.
        THhikari.transform.position = transform.position;
        THhikari.SetActive(false);
    }

    void Update()
    {
        sendLevel = mainSpeaker.mainVolumeControll();
        cas.SetBusSendLevel(0, sendLevel);
        // After 8 seconds the calls stop, leaving the chip shown and its collider enabled from the
        // last call.
        if (phase == 1 && time < 8) PhaseChange(1);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.GetComponent<ChipNum>() && getMe == false && phase == 1)
        {
            thUIanimS.GetTHUI();                        //TransformHeart当たったよUI表示
            GetChipMusic();
            getMe = true;
            other.gameObject.GetComponent<ChipNum>().chipScoreAdd();
            defParticle.gameObject.SetActive(false);
            chip.gameObject.SetActive(false);

            getParticle.GetComponent<ParticleSystem>().Play();

            // Hides the chip, disables its collider and the glow, so it cannot be collected again.
            PhaseChange(2);
        }
    }

    public void GetChipMusic()
    {
        // cas is replaced with this object's own source, which takes the cue sheet and plays.
        cas = this.GetComponent<CriWare.CriAtomSource>();
        cas.cueSheet = "MATEL_SFX";
        cas.Play(2);
    }

    public void PhaseChange(int nextPhase)
    {
        phase = nextPhase;

        if (nextPhase == 1)
        {
            wireChip.SetActive(false);
            chip.SetActive(true);
            chipColiider.enabled = true;

            // Update calls this again each frame until time reaches 8, so the glow shows for the
            // first 8 seconds of phase 1.
            time += Time.deltaTime;

            if (time < 8)
            {
                THhikari.SetActive(true);
                return;
            }
            else
            {
                THhikari.SetActive(false);
            }
        }
        else if (nextPhase == 2)
        {
            chip.SetActive(false);
            chipColiider.enabled = false;
            THhikari.SetActive(false);
        }
    }
}
