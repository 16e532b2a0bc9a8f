/*
 * Keeps the attached AudioSource's volume in step with a UI slider and saves it under the
 * PlayerPrefs key "BGM". Start loads the saved value, or NormalVolume when none exists, into both
 * slider and source; Update then copies the slider back every frame.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(AudioSource))]

public class BGM_Manager : MonoBehaviour
{
    [HideInInspector] public AudioSource BGM;

    [Header("初期設定")]
    [SerializeField] float NormalVolume = 0.3f;

    [Header("使用するスライダーいれ場")]
    public Slider BGMSlider;

    float BGMVolume;

    [Header("％表示テキスト")]
    [SerializeField]Text BGMVolumeText;

    void Start()
    {
        BGM = gameObject.GetComponent<AudioSource>();

        BGMVolume = PlayerPrefs.GetFloat("BGM", NormalVolume);
        PlayerPrefs.SetFloat("BGM", BGMVolume);
        BGMSlider.GetComponent<Slider>().value = BGMVolume;
        BGM.volume = BGMVolume;
    }

    void Update()
    {
        BGMVolume = BGMSlider.GetComponent<Slider>().value;
        BGM.volume = BGMVolume;
        // Example: a slider value of 0.3 shows as "30%", and 0.304 also rounds to 30.
        BGMVolumeText.text = string.Format("{0}%",Mathf.Round(BGMVolume*100));
        PlayerPrefs.SetFloat("BGM", BGMVolume);
    }
}
