/*
 * Pushes the BGM and SE slider values into CRI category volumes 0 and 1 at start and again every
 * frame, so moving a slider takes effect on the next frame.
 */
using UnityEngine;
using UnityEngine.UI;
using CriWare;


public class SliderVolume : MonoBehaviour

{ [Header("スライダー")]
    [SerializeField] public Slider BGMSlider;
    [SerializeField] public Slider SESlider;
    [Header("CRIWARESuperviser")]
    [SerializeField] CriOperater criOperater;

    void Start()
    {
        CriAtom.SetCategoryVolume(0, BGMSlider.value);
        CriAtom.SetCategoryVolume(1, SESlider.value);
    }

    void Update()
    {
        CriAtom.SetCategoryVolume(0, BGMSlider.value);
        CriAtom.SetCategoryVolume(1, SESlider.value);
    }
}
