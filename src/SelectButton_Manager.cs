/*
 * Gives UI buttons parameterless methods that each forward one call to the PauseUI, OptionUI or
 * ChangeScene_Manager found on this GameObject in Start. The title-region methods use
 * ChangeScene_Manager and OptionUI, and the pause-region methods use PauseUI. Behaviour lives in
 * those components; this class holds no state beyond the three references.
 */
using UnityEngine;
public class SelectButton_Manager : MonoBehaviour
{
    private PauseUI pauseUI;
    private OptionUI optionUI;
    private ChangeScene_Manager changescene_mag;
    // Start is called before the first frame update
    void Start()
    {
        // Each lookup happens once. A component missing from this GameObject leaves its field
        // null, and any button using it throws a NullReferenceException when clicked.
        pauseUI = GetComponent<PauseUI>();
        optionUI = GetComponent<OptionUI>();
        changescene_mag = GetComponent<ChangeScene_Manager>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    #region ●タイトル

    public void GameStartButton()
    {
        changescene_mag.Change();
    }

    public void QuitGameButton()
    {
        changescene_mag.Quit();
    }

    public void T_OptionButton()
    {
        optionUI.OnOptionPanel();
    }
    public void T_SoundSettingButton()
    {
        optionUI.OnSoundPanel();
    }
    public void T_KeyConfigSettingButton()
    {
        optionUI.OnKeyConfigPanel();
    }

    public void T_BackTitleButton()
    {
        optionUI.BackPause_or_Title();
    }


    #endregion

    #region ●ポーズ画面

    //再開ボタン
    public void P_ResumeButton()
    {
        pauseUI.Resume();
    }

    //リスタートボタン()
    public void P_RestartButton()
    {
        pauseUI.RestartGame();
    }

    //音量設定
    public void P_SoundSettingButton()
    {
        pauseUI.OnSoundPanel();
    }

    //キーコンフィグ設定
    public void P_KeyConfigSettingButton()
    {
        pauseUI.OnKeyConfigPanel();
    }
    //その他設定
    public void P_OtherSettingButton()
    {
        pauseUI.OnOtherSettingPanel();
    }

    public void RespawnButton()
    {
            pauseUI.Respawn();
    }
    #endregion
}
