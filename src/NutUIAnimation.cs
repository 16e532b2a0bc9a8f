/*
 * Fills nut icons on the HUD as nuts are collected. It reveals the chip once every icon is filled
 * and all listed enemies are gone.
 */
using UnityEngine;

using DG.Tweening;
using CriWare;

public class NutUIAnimation : MonoBehaviour
{
    [SerializeField] RectTransform[] nutRects = new RectTransform[0];

    [SerializeField] GameObject[] enemies = new GameObject[0];

    [SerializeField] bool lastFloor;

    [SerializeField] GameObject thchip;
    int nowNut;
    bool enemyNull;

    public CameraPaform_Manager _cameraperform_mag;

    bool lastFloorSound = true;
    [Header("ThChipAtomSource")]
    [SerializeField] CriAtomSource audio;

    // Start is called before the first frame update
    void Start()
    {
        audio = thchip.GetComponent<CriAtomSource>();
    }

    // Update is called once per frame
    void Update()
    {
        // A destroyed enemy compares equal to null in Unity, so enemyNull becomes true once every
        // entry is destroyed or unset; an empty list counts as cleared.
        if (enemies.Length != 0)
        {
            enemyNull = true;
            for (int i = 0; i < enemies.Length; i++)
            {
                if (enemies[i] != null)
                {
                    enemyNull = false;
                }
            }
        }
        else
        {
            enemyNull = true;
        }

        if (enemyNull)
        {
            // Passing true skips the icon step and only re-checks the reveal condition, once per
            // frame.
            GetnutUI(true);
        }
    }


    public void GetnutUI(bool isEnemy)
    {
        if (!isEnemy)
        {
            nutRects[nowNut].DOScale(1.0f, 2.0f).SetEase(Ease.OutElastic);
            nowNut++;
        }
        // The reveal needs the count to reach the icon count (for example 3 of 3), enemies
        // cleared, chip phase 0 and ON_Chip. The phase check stops this from repeating once the
        // chip has left phase 0.
        if (nowNut == nutRects.Length && enemyNull && thchip.GetComponent<ChipGet>().phase == 0 && _cameraperform_mag.ON_Chip)
        {
            thchip.GetComponent<ChipGet>().PhaseChange(1);
            VisibleSE((int)ThChip.appear);
        }
    }

    void VisibleSE(int cueNum)
    {
        audio.cueSheet = "MATEL_SFX";
        audio = thchip.GetComponent<CriAtomSource>();
        audio.Play(cueNum);
    }
}
