/*
 * Connects two sliders to the free-look camera's axis speeds and saves their values. Start sets
 * the slider ranges, loads the saved values from PlayerPrefs (falling back to the defaults) and
 * puts them on the sliders. Update then reads the sliders every frame, rounds the values, applies
 * them to the camera, scales them up for a gamepad, saves them and shows them as percentages.
 */
using UnityEngine;
using UnityEngine.UI;

public class MouseSensibility_Manager : MonoBehaviour
{
    [Header("使用するスライダー入れ場(X)")]
    public Slider MouseSensitivitySlider_X;
    [Header("使用するスライダー入れ場(Y)")]
    public Slider MouseSensitivitySlider_Y;

    [Header("初期設定(X)")]
    [SerializeField]
    private float NormalSensibilityAmount_X = 250f;
    [Header("初期設定(Y)")]
    [SerializeField]
    private float NormalSensibilityAmount_Y = 1f;

    [Header("最大感度(X)")]
    [SerializeField]
    private float MaxSensibilityAmount_X = 450f;
    [Header("最大感度(Y)")]
    [SerializeField]
    private float MaxSensibilityAmount_Y = 2.5f;

    [Header("最小感度(X)")]
    [SerializeField]
    private float MinSensibilityAmount_X = 5f;
    [Header("最小感度(Y)")]
    [SerializeField]
    private float MinSensibilityAmount_Y = 0.03f;

    private float NowSensitivity_X;
    private float NowSensitivity_Y;

    [Header("％表示テキスト(X)")]
    [SerializeField]
    private Text MouseSensibility_AmountText_X;
    [Header("％表示テキスト(Y)")]
    [SerializeField]
    private Text MouseSensibility_AmountText_Y;

    [SerializeField]
    private CharaCont_Manager playerMove;

    Cinemachine.CinemachineFreeLook cinemachineFreeLook;

    // Start is called before the first frame update
    void Start()
    {
        // The CinemachineFreeLook must be on this same object.
        cinemachineFreeLook = GetComponent<Cinemachine.CinemachineFreeLook>();
        //スライダーの最小値
        MouseSensitivitySlider_X.minValue = MinSensibilityAmount_X;
        MouseSensitivitySlider_Y.minValue = MinSensibilityAmount_Y;
        //スライダーの最大値
        MouseSensitivitySlider_X.maxValue = MaxSensibilityAmount_X;
        MouseSensitivitySlider_Y.maxValue = MaxSensibilityAmount_Y;
        //保存されてなかったら初期設定の値を読み込めるようにする
        NowSensitivity_X = PlayerPrefs.GetFloat("MouseX", NormalSensibilityAmount_X);
        NowSensitivity_Y = PlayerPrefs.GetFloat("MouseY", NormalSensibilityAmount_Y);
        //保存データを反映
        PlayerPrefs.SetFloat("MouseX", NowSensitivity_X);
        PlayerPrefs.SetFloat("MouseY", NowSensitivity_Y);
        //現在の値をSliderに反映
        MouseSensitivitySlider_X.GetComponent<Slider>().value = NowSensitivity_X;
        // These values are set after minValue and maxValue, so a saved value outside the range is
        // clamped by the slider.
        MouseSensitivitySlider_Y.GetComponent<Slider>().value = NowSensitivity_Y;
    }

    // Update is called once per frame
    void Update()
    {

        //現在のスライダーの値を変数に代入
        NowSensitivity_X = MouseSensitivitySlider_X.GetComponent<Slider>().value;
        NowSensitivity_Y = MouseSensitivitySlider_Y.GetComponent<Slider>().value;

        //小数点第２位までに丸める
        NowSensitivity_X = Mathf.Round(NowSensitivity_X * 100) / 100;
        // Rounds to two decimals, e.g. 123.456 becomes 12345.6, then 12346, then 123.46.
        NowSensitivity_Y = Mathf.Round(NowSensitivity_Y * 100) / 100;

        //丸めた値を反映
        cinemachineFreeLook.m_YAxis.m_MaxSpeed = NowSensitivity_Y;
        cinemachineFreeLook.m_XAxis.m_MaxSpeed = NowSensitivity_X;

        if (playerMove.usePad)
        {
            // With a gamepad, the applied speeds are 20 times the slider values, e.g. a Y of 1
            // gives 20; the saved and displayed values stay unscaled.
            cinemachineFreeLook.m_YAxis.m_MaxSpeed *= 20;
            cinemachineFreeLook.m_XAxis.m_MaxSpeed *= 20;
        }
        //保存しておく
        PlayerPrefs.SetFloat("MouseX", NowSensitivity_X);
        PlayerPrefs.SetFloat("MouseY", NowSensitivity_Y);

        //％表記
        MouseSensibility_AmountText_X.text = string.Format("{0}%", Mathf.Round(NowSensitivity_X* (100f / MaxSensibilityAmount_X)));
        // Percentages are taken of the maximum, not of the range: the default X of 250 out of 450
        // shows 56%, a Y of 1 out of 2.5 shows 40%, and the X minimum of 5 still shows 1%.
        MouseSensibility_AmountText_Y.text = string.Format("{0}%", Mathf.Round(NowSensitivity_Y* (100f / MaxSensibilityAmount_Y)));
    }
}
