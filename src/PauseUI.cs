/*
 * Runs the pause menu and the death and restart flow. Update opens the menu on Escape or joystick
 * button 9. OnPausePanel and OffPausePanel set the panels, Time.timeScale and the cursor, for both
 * the game and the title, and the remaining methods switch settings pages or restore the player.
 * OnTitle picks between the two layouts, and the PlayerHP_Manager on this same object supplies the
 * HP and heal-energy values.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PauseUI : MonoBehaviour
{
    [Header("ポーズ画面")]
    public GameObject PausePanel;

    [Header("サウンド設定画面")]
    public GameObject SoundPanel;

    [Header("キーコンフィグ設定画面")]
    public GameObject KeyConfigPanel;

    [Header("パッドキーコンフィグ設定画面")]
    public GameObject PadKeyConfigPanel;

    [Header("その他設定画面")]
    public GameObject OtherSettingPanel;

    [Header("プレイ中画面")]
    public GameObject PlayPanel;

    public GameObject MedalPanel;

    [Header("死んだ際の画面")]
    public GameObject DeadPanel;

    /// <summary>
    /// Set true by OnPausePanel and false by OffPausePanel; while it is true the pause key is
    /// ignored, so the menu closes only through Resume or OffPausePanel.
    /// </summary>
    public bool OnPause;
    [Header("タイトル画面にいるかどうか")]
    public bool OnTitle = true;

    [Header("最初に選択済みにするボタン")]
    public GameObject FirstButton;

    /// <summary>
    /// Selected on a gamepad when the menu closes back to the title.
    /// </summary>
    [Header("オプションから戻った時に選択済みにするボタン")]
    public GameObject SecondButton;

    [Header("MatelPrefab入れ場")]
    [SerializeField]
    private GameObject Player;

    [Header("Respawn_ManagerPrefab入れ場")]
    public Respawn_Manager _respawn_Manager;

    [Header("チュートリアル関係")]
    [SerializeField]
    private TutrialChecker tc;

    /// <summary>
    /// Title objects, hidden while the menu is open from the title and shown again when it closes.
    /// </summary>
    public GameObject[] Titles;

    // Start is called before the first frame update
    void Start()
    {
        // パネルの非表示化
        OffPausePanel();

    }

    // Update is called once per frame
    void Update()
    {
        //Esc又はスタートボタンが入力されたら
        if (Input.GetKeyDown(KeyCode.Escape) || (Input.GetKeyDown(KeyCode.JoystickButton9)))
        {
            // Pausing needs all four conditions: not already paused, not on the title, HP above 0,
            // and tc.be false.
            if(OnPause != true)
            {
                if (OnTitle != true)
                {
                    //HPが0以上の時だけ
                    if (GetComponent<PlayerHP_Manager>().HPCount > 0)
                    {
                        //チュートリアル中はこっち
                        if(tc.be == false)
                        {
                            //時間停止
                            Time.timeScale = 0;

                            //マウスを表示
                            Cursor.visible = true;
                            //マウスを中央に固定解除
                            Cursor.lockState = CursorLockMode.None;

                            OnPause = true;

                            // With a gamepad, FirstButton is selected so the menu opens with a
                            // button focused.
                            if (Player.GetComponent<CharaCont_Manager>().usePad)
                            {
                                FirstButton.GetComponent<Button>().Select();
                            }
                            //パネルの表示を更新するのに加える
                            if (OnPause == true)
                            {
                                // OnPause was just set, so this always runs; because OnTitle is
                                // false here, OnPausePanel takes its game branch.
                                OnPausePanel();
                            }
                        }
                        
                    }
                }
            }
        }
    }

    // ポーズパネルでESCが押された時の処理
    public void OffPausePanel()
    {
        // In-game: shows the play HUD, hides every settings panel, locks the cursor and restarts
        // time.
        if (OnTitle == false)
        {
            PlayPanel.SetActive(true);
            MedalPanel.SetActive(true);
            PausePanel.SetActive(false);
            SoundPanel.SetActive(false);
            KeyConfigPanel.SetActive(false);
            PadKeyConfigPanel.SetActive(false);
            OtherSettingPanel.SetActive(false);
            OnPause = false;

            Cursor.lockState = CursorLockMode.Locked;

            //時間再開
            Time.timeScale = 1;
        }
        else
        {
            // Title branch: leaves PlayPanel and the cursor lock as they are, and shows the title
            // objects again. Start calls this method, so with OnTitle at its default of true, the
            // scene opens on this branch.
            MedalPanel.SetActive(true);
            PausePanel.SetActive(false);
            SoundPanel.SetActive(false);
            KeyConfigPanel.SetActive(false);
            PadKeyConfigPanel.SetActive(false);
            OtherSettingPanel.SetActive(false);
            OnPause = false;

            //時間再開
            Time.timeScale = 1;

            if (Player.GetComponent<CharaCont_Manager>().usePad)
            {
                SecondButton.GetComponent<Button>().Select();
            }

            for (int i = 0; i < Titles.Length; i++)
            {
                Titles[i].SetActive(true);
            }
        }
    }

    // ESCが押された場合の処理
    public void OnPausePanel()
    {
        // Both branches hide the play HUD, open the pause panel on its sound page, stop time and
        // free the cursor; only the title branch also selects FirstButton for a gamepad and hides
        // the title objects.
        if (OnTitle == false)
        {
            PlayPanel.SetActive(false);
            MedalPanel.SetActive(false);
            PausePanel.SetActive(true);
            SoundPanel.SetActive(true);
            KeyConfigPanel.SetActive(false);
            PadKeyConfigPanel.SetActive(false);
            OtherSettingPanel.SetActive(false);
            OnPause = true;

            //時間停止
            Time.timeScale = 0;

            //マウスを表示
            Cursor.visible = true;
            //マウスを中央に固定解除
            Cursor.lockState = CursorLockMode.None;
        }
        else
        {
            PlayPanel.SetActive(false);
            MedalPanel.SetActive(false);
            PausePanel.SetActive(true);
            SoundPanel.SetActive(true);
            KeyConfigPanel.SetActive(false);
            PadKeyConfigPanel.SetActive(false);
            OtherSettingPanel.SetActive(false);
            OnPause = true;

            //時間停止
            Time.timeScale = 0;

            //マウスを表示
            Cursor.visible = true;
            //マウスを中央に固定解除
            Cursor.lockState = CursorLockMode.None;

            if (Player.GetComponent<CharaCont_Manager>().usePad)
            {
                FirstButton.GetComponent<Button>().Select();
            }

            for (int i = 0; i < Titles.Length; i++)
            {
                Titles[i].SetActive(false);
            }
        }
    }

    // ゲームに戻る
    public void Resume()
    {
        // Resuming is the same as closing the panel, so time and the cursor are restored there.
        OffPausePanel();
    }

    // ゲームを最初から
    public void RestartGame()
    {
        //体力が0でHealEnergyが足りる場合
        if (GetComponent<PlayerHP_Manager>().HPCount <= 0 && PlayerHP_Manager.HealEnergy >= GetComponent<PlayerHP_Manager>().Lost_HealEnergy)
        {
            // At 0 HP, a restart costs Lost_HealEnergy, floored at 0: with HealEnergy 5 and a cost
            // of 3 it drops to 2, and with HealEnergy 2 it becomes 0. Above 0 HP, nothing is
            // charged.
            PlayerHP_Manager.HealEnergy -= GetComponent<PlayerHP_Manager>().Lost_HealEnergy;
        }
        //体力が0でHealEnergyが足りない場合
        else if (GetComponent<PlayerHP_Manager>().HPCount <= 0 && PlayerHP_Manager.HealEnergy < GetComponent<PlayerHP_Manager>().Lost_HealEnergy)
        {
            PlayerHP_Manager.HealEnergy = 0;
        }
        //必要なパネルを表示
        PlayPanel.SetActive(true);
        //ポーズ関係のパネルの非表示
        PausePanel.SetActive(false);
        SoundPanel.SetActive(false);
        KeyConfigPanel.SetActive(false);
        // The panels are reset before the reload request below. Time.timeScale is global and
        // survives a scene load, so it is set back to 1 afterwards, and the static HealEnergy
        // likewise keeps its value.
        PadKeyConfigPanel.SetActive(false);

        //現在のSceneを取得してリロード
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);

        //時間を動かす
        Time.timeScale = 1f;
    }

    // 死んだ時に
    public void Respawn()
    {

        //体力が0でHealEnergyが足りる場合
        if (GetComponent<PlayerHP_Manager>().HPCount <= 0 && PlayerHP_Manager.HealEnergy >= GetComponent<PlayerHP_Manager>().Lost_HealEnergy)
        {
            // Same heal-energy charge as RestartGame, but the player stays in the scene: it is
            // moved to the respawn point, its HP is set back to 3, and time restarts.
            PlayerHP_Manager.HealEnergy -= GetComponent<PlayerHP_Manager>().Lost_HealEnergy;
        }
        //体力が0でHealEnergyが足りない場合
        else if (GetComponent<PlayerHP_Manager>().HPCount <= 0 && PlayerHP_Manager.HealEnergy < GetComponent<PlayerHP_Manager>().Lost_HealEnergy)
        {
            PlayerHP_Manager.HealEnergy = 0;
        }
        //プレイヤーの位置をリセットする
        Player.transform.position = _respawn_Manager.RespawnPos;

        //死んだ時の処理
        //体力を3に戻す
        GetComponent<PlayerHP_Manager>().HPCount = 3;
        //必要なパネルを表示
        PlayPanel.SetActive(true);
        //死んだ時に表示されるパネルの非表示
        DeadPanel.SetActive(false);
        //時間を動かす
        Time.timeScale = 1f;
        Debug.Log("?");
    }

    ///<summary>
    ///サウンド設定
    ///</summary>
    public void OnSoundPanel()
    {
        // Each settings method shows the pause panel with exactly one page: sound, key config or
        // other settings.
        PausePanel.SetActive(true);
        SoundPanel.SetActive(true);
        KeyConfigPanel.SetActive(false);
        PadKeyConfigPanel.SetActive(false);
        OtherSettingPanel.SetActive(false);
    }

    ///<summary>
    ///キーコンフィグ設定
    ///</summary>
    public void OnKeyConfigPanel()
    {
        //パッドが使用されている場合
        if (Player.GetComponent<CharaCont_Manager>().usePad)
        {
            // The gamepad page replaces the keyboard page when usePad is set on the player's
            // CharaCont_Manager.
            PausePanel.SetActive(true);
            SoundPanel.SetActive(false);
            PadKeyConfigPanel.SetActive(true);
            OtherSettingPanel.SetActive(false);
            KeyConfigPanel.SetActive(false);
        }
        else
        {
            PausePanel.SetActive(true);
            SoundPanel.SetActive(false);
            KeyConfigPanel.SetActive(true);
            OtherSettingPanel.SetActive(false);
            PadKeyConfigPanel.SetActive(false);
        }
    }

    ///<summary>
    ///その他設定
    ///</summary>
    public void OnOtherSettingPanel()
    {
        PausePanel.SetActive(true);
        SoundPanel.SetActive(false);
        KeyConfigPanel.SetActive(false);
        PadKeyConfigPanel.SetActive(false);
        OtherSettingPanel.SetActive(true);
    }
}
