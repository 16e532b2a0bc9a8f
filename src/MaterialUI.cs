/*
 * A dial showing the player's current material. Each frame it compares the player's tag with the
 * tag of the last frame. When it has just become METAL, RUBBER or GLASS, it plays cue 11, enlarges
 * that icon (index 0, 1 or 2) and turns the dial to 0, 120 or -120 degrees over 0.2 seconds. The
 * label texts are set back to zero world rotation every frame so they stay upright while the dial
 * turns.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MaterialUI : MonoBehaviour
{

    [SerializeField]
    private GameObject player;
    private RectTransform rt;
    [SerializeField]
    private CriWare.CriAtomSource audio;

    [SerializeField]
    private GameObject[] icons;
    [SerializeField]
    private RectTransform[] texts;

    /// <summary>
    /// Cached RectTransforms of the first three icons; icons must hold at least three entries.
    /// </summary>
    RectTransform[] rti = new RectTransform[3];
    /// <summary>
    /// Starts empty, so the first frame with a known tag counts as a change and sets the dial.
    /// </summary>
    string oTag = "";

    // スクリプトの初期化
    void Start()
    {
        audio = player.GetComponent<CriWare.CriAtomSource>();
        rt = GetComponent<RectTransform>();

        for (int i = 0; i < 3; i++)
        {
            rti[i] = icons[i].GetComponent<RectTransform>();
        }

        // Shows the metal icon enlarged before any tag has been read.
        SizeChange(0);
    }

    // スクリプトの更新
    void Update()
    {
        string tag = player.gameObject.tag;

        if (tag == "METAL" && oTag != tag)
        {
            ChangeMatCri(11);
            SizeChange(0);
            rt.DORotate(new Vector3(0, 0, 0), 0.2f);
        }
        else if (tag == "RUBBER" && oTag != tag)
        {
            ChangeMatCri(11);
            SizeChange(1);
            rt.DORotate(new Vector3(0, 0, 120), 0.2f);
        }
        else if (tag == "GLASS" && oTag != tag)
        {
            ChangeMatCri(11);
            SizeChange(2);
            rt.DORotate(new Vector3(0, 0, -120), 0.2f);
        }

        oTag = player.gameObject.tag;



        for (int i = 0; i < 3; i++)
        {
            // Setting world rotation, not local, undoes the parent's dial rotation for each label.
            texts[i].rotation = Quaternion.Euler(0, 0, 0);
        }
    }

    /// <summary>
    /// The icon at index grows to full size and the other two shrink to half. index must be in the
    /// range 0 to 2.
    /// </summary>
    void SizeChange(int index)
    {
        for (int i = 0; i < 3; i++)
        {
            if (i == index)
            {
                rti[i].DOScale(Vector3.one, 0.2f);
            }
            else
            {
                rti[i].DOScale(Vector3.one * 0.5f, 0.2f);
            }
        }
    }
    void ChangeMatCri(int cueId)
    {
        audio.cueSheet = "MATEL_SFX";
        audio = player.GetComponent<CriWare.CriAtomSource>();
        audio.Play(cueId);
    }
}
