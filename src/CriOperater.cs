/*
 * Holds a master volume, 1 by default, that other components read every frame. On start it
 * attaches a DSP bus setting and turns on the bus analyzer.
 */
using UnityEngine;
using CriWare;

public class CriOperater : MonoBehaviour
{
    public float mainVolume { get; set; } = 1.0f;

    void Start()
    {
        //カテゴリの指定
        CriAtom.AttachDspBusSetting("DspBusSetting_0");

        CriAtom.SetBusAnalyzer(true);
    }

    void Update()
    {

    }

    //オーディオマネージャから呼び出すのみ
    public float mainVolumeControll()
    {
        return mainVolume;
    }
}
