/*
 * Drives the AudioSource volume from a UI slider and keeps it in PlayerPrefs. Start loads the
 * saved "SE" value, falling back to NormalVolume, and pushes it into the slider and the source.
 * Each Update reads the slider back, applies it, shows it as a percentage and saves it under "SE".
 */
using UnityEngine.UI;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]

public class SE_Manager : MonoBehaviour
{
    [HideInInspector]
    public AudioSource SE;
    [Header("使用するスライダーいれ場")]
    public Slider SESlider;
    [Header("初期設定")]
    [SerializeField] private float NormalVolume = 0.3f;
   

    private float SEVolume;

    [Header("％表示テキスト"), SerializeField]private Text SEVolumeText;

    // Start is called before the first frame update
    void Start()
    {
        SE = this.gameObject.GetComponent<AudioSource>();
        //音量を取得
        SEVolume = PlayerPrefs.GetFloat("SE", NormalVolume);
        // Stored under a separate key, "SEManager", which this class never reads.
        PlayerPrefs.SetFloat("SEManager",SEVolume);
        //取得した音量をスライダーに適応
        SESlider.GetComponent<Slider>().value = SEVolume;
        SE.volume = SEVolume;

    }

    // Update is called once per frame
    void Update()
    {
        SEVolume = SESlider.GetComponent<Slider>().value;
        SE.volume = SEVolume;

        // Shows a whole percentage, e.g. 0.304 is shown as 30%.
        SEVolumeText.text = string.Format("{0}%", Mathf.Round(SEVolume * 100));
        PlayerPrefs.SetFloat("SE", SEVolume);
    }
}
