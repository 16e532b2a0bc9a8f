/*
 * Switches the visible UI between Japanese and English from a dropdown. Value 0 shows the Japanese
 * sets, value 1 the English ones, and any other value changes nothing. Each title and in-game
 * method first hides the other language's objects and then shows its own, so an object listed in
 * both arrays ends up shown. The control-help methods instead pass the control images to
 * Controls.ControlsDisplay and only hide the other language's text objects.
 */
using UnityEngine;
using UnityEngine.UI;

public class Language : MonoBehaviour
{
    //UI上にある言語を入れ替える処理．

    [Header("タイトル日本語UI")]
    public GameObject[] JapaneseUI;

    [Header("タイトル英語UI")]
    public GameObject[] EnglishUI;

    [Header("ゲーム内日本語UI")]
    public GameObject[] GameJapaneseUI;

    [Header("ゲーム内英語UI")]
    public GameObject[] GameEnglishUI;

    [Header("操作説明日本語UI")]
    public GameObject[] ControlJapaneseUI;

    [Header("操作説明英語UI")]
    public GameObject[] ControlEnglishUI;

    /// <summary>
    /// ControlsDisplay reads the Controls component's own dropdown, not the one referenced here.
    /// </summary>
    [SerializeField]
    private Controls controls;

    [SerializeField]
    private Dropdown dropdown;

    // Start is called before the first frame update
    void Start()
    {

        // Applies the dropdown's starting value, so only one language is visible from the first
        // frame.
        LanguageChange();

    }


    // Update is called once per frame
    void Update()
    {

    }

    //言語切り替え
    public void LanguageChange()
    {
      //0は日本語に切り替える
      if (dropdown.value == 0)
      {
        //日本語
        TitleJapanesUIDisplay();
        GameJapaneseUIDisplay();
        ControlJapaneseUIDisplay();
        Debug.Log("日本語");
      }

      //1は英語に切り替える
      if (dropdown.value == 1)
      {
        //英語
        TitleEnglishUIDisplay();
        GameEnglishUIDisplay();
        ControlEnglishUIDisplay();
        Debug.Log("英語");
      }
    }
    //以下タイトル画面の言語切り替え

    //日本語UIそれぞれを表示する
    public void TitleJapanesUIDisplay()
    {
         //英語UIを非表示にする
         for (int i = 0; i < EnglishUI.Length; i++)
         {
            // Hiding runs before showing, so an entry that is in both arrays stays visible.
            EnglishUI[i].SetActive(false);
         }
        //日本語UIを表示する
        for (int i = 0; i < JapaneseUI.Length; i++)
        {
            JapaneseUI[i].SetActive(true);
        }
    }

    //英語UIそれぞれを表示する
    public void TitleEnglishUIDisplay()
    {
        //日本語UIを非表示にする
        for (int i = 0; i < JapaneseUI.Length; i++)
        {
            JapaneseUI[i].SetActive(false);
        }
        //英語UIを表示する
        for (int i = 0; i < EnglishUI.Length; i++)
        {
            EnglishUI[i].SetActive(true);
        }
    }


    //以下ゲーム内の言語切り替え

    //日本語UIそれぞれを表示する
    public void GameJapaneseUIDisplay()
    {
         //英語UIを非表示にする
         for (int i = 0; i < GameEnglishUI.Length; i++)
         {
            GameEnglishUI[i].SetActive(false);
         }
        //日本語UIを表示する
        for (int i = 0; i < GameJapaneseUI.Length; i++)
        {
            GameJapaneseUI[i].SetActive(true);
        }
    }

    //英語UIそれぞれを表示する
    public void GameEnglishUIDisplay()
    {
        //日本語UIを非表示にする
        for (int i = 0; i < GameJapaneseUI.Length; i++)
        {
            GameJapaneseUI[i].SetActive(false);
        }
        //英語UIを表示する
        for (int i = 0; i < GameEnglishUI.Length; i++)
        {
            GameEnglishUI[i].SetActive(true);
        }
    }

    //以下操作説明内の言語切り替え

    //日本語UIそれぞれを表示する
    public void ControlJapaneseUIDisplay()
    {
        //操作方法UIを日本語に切り替える
        controls.ControlsDisplay();

        //説明文を日本語に切り替える
        //英語UIを非表示にする
         for (int i = 0; i < ControlEnglishUI.Length; i++)
         {
            // Only the English entries are hidden here. The Japanese ones are not activated by
            // this method and keep whatever state they had.
            ControlEnglishUI[i].SetActive(false);
         }
    }

    //英語UIそれぞれを表示する
    public void ControlEnglishUIDisplay()
    {
        //操作方法UIを英語に切り替える
        controls.ControlsDisplay();

        //説明文を英語に切り替える
        //日本語UIを非表示にする
        for (int i = 0; i < ControlJapaneseUI.Length; i++)
        {
            // Mirrors the Japanese case: this method does not activate the English text.
            ControlJapaneseUI[i].SetActive(false);
        }
    }
}
