using UnityEngine;

public class TutrialLastTHchip : MonoBehaviour
{
    [SerializeField] private GameObject thchip;
    private CriWare.CriAtomSource audio;

    // Start is called before the first frame update
    void Start()
    {
        audio = thchip.GetComponent<CriWare.CriAtomSource>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void AppearTH()
    {
        // Only phase 0 advances, so repeated calls change the phase and play the sound only once.
        if (thchip.GetComponent<ChipGet>().phase == 0)
        {
            thchip.GetComponent<ChipGet>().PhaseChange(1);
            audio.cueSheet = "MATEL_SFX";
            audio = thchip.GetComponent<CriWare.CriAtomSource>();
            audio.Play((int)ThChip.appear);
        }
    }
}
