/*
 * Switches the title screen's option panels on and off; each public method sets which of the
 * title, option, sound and key-config panels are shown.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class OptionUI : MonoBehaviour
{
    [Header("オプション画面")]
    public GameObject OptionPanel;

    [Header("サウンド設定画面")]
    public GameObject SoundPanel;

    [Header("キーコンフィグ設定画面")]
    public GameObject KeyConfigPanel;

    [Header("タイトル画面")]
    [SerializeField]
    private GameObject TitlePanel;

    [Header("ゲームクリア画面")]
    public GameObject GameClearPanel;

    // Start is called before the first frame update
    void Start()
    {
        // Only the option panel is hidden at start; the other panels keep their state from the
        // scene.
        OptionPanel.SetActive(false);
    }

    /// <summary>
    /// Unlike OnSoundPanel, this leaves KeyConfigPanel in whatever state it already had.
    /// </summary>
    public void OnOptionPanel()
    {
        TitlePanel.SetActive(false);
        OptionPanel.SetActive(true);
        SoundPanel.SetActive(true);
    }

    public void OnSoundPanel()
    {
        TitlePanel.SetActive(false);
        OptionPanel.SetActive(true);
        SoundPanel.SetActive(true);
        KeyConfigPanel.SetActive(false);
    }

    public void OnKeyConfigPanel()
    {
        TitlePanel.SetActive(false);
        OptionPanel.SetActive(true);
        SoundPanel.SetActive(false);
        KeyConfigPanel.SetActive(true);
    }

    /// <summary>
    /// Returns to the title by hiding every option panel.
    /// </summary>
    public void BackPause_or_Title()
    {
        TitlePanel.SetActive(true);
        OptionPanel.SetActive(false);
        SoundPanel.SetActive(false);
        KeyConfigPanel.SetActive(false);
    }

    public void GameClearMenu()
    {
        GameClearPanel.SetActive(true);
    }
}
