/*
 * Shows a multi-page help panel chosen from a dropdown and lets the player page through it with
 * the mouse buttons or the key controller. PanelDisplay sets which entry of SkillPanels is shown
 * and how many child pages it has. While that panel is active, Update keeps nowPage between 0 and
 * page - 1, hides every child page and then shows only the current one. The panel can be closed
 * only after the last page has been reached.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ControlPanel : MonoBehaviour
{
    //testプレイヤーの方で，開けるようにしてるから問題ない．
    [HideInInspector]
    public bool flag_Key = true;

    [SerializeField]
    //閉じる機能を使わないならチェック
    private bool canClose = true;

    [SerializeField]
    //パネルめくる機能を使わないならチェック
    private bool canChangePage = true;

    [SerializeField]
    //開いたページを格納
    private GameObject[] SkillPanels;

    /// <summary>
    /// Index into SkillPanels of the panel that Update drives. It stays 0 until PanelDisplay runs.
    /// </summary>
    int PanelNum;

    //ページ数を格納
    int page;

    /// <summary>
    /// Current page, kept between 0 and page - 1. With 3 pages it goes 0, 1, 2 and stops at 2.
    /// </summary>
    int nowPage;

    //最後まで見てからEscで抜ける
    bool allLook;

    [SerializeField]
    private KeyController kc;

    [SerializeField]
    private Dropdown dropdown;

    // Start is called before the first frame update
    void Start()
    {
            // The page count is read from the dropdown's panel; PanelDisplay reads it again for the
            // panel it opens.
            page = SkillPanels[dropdown.value].transform.childCount;
    }

    // Update is called once per frame
    void Update()
    {
        
        //開いたページを表示
        if (SkillPanels[PanelNum].activeSelf == true)
        {

            //チェックがされていたら，ESCで，パネルを閉じれる．
            if (kc.JumpKeyDown() && allLook && canClose)
            {
                // Closing only sets time back to normal speed. The panel goes away only when the
                // active scene reloads, and that happens only under a root object with exactly
                // this name.
                Time.timeScale = 1.0f;
                if (transform.root.gameObject.name == "Matel_and_pauseUI_Set")
                {
                   SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                }
            }
            else
            {
                //チェックがされていたら，パネルをめくる時の処理
                if (Input.GetMouseButtonDown(0) || kc.NextModeKeyDown())
                {
                    if (canChangePage)
                    {
                        if (nowPage < page - 1)
                        {
                            nowPage++;
                        }
                    }
                }

                //チェックがされていたら，パネルを戻す時の処理
                else if (Input.GetMouseButtonDown(1) || kc.BackModeKeyDown())
                {
                    if (canChangePage)
                    {
                        if (nowPage > 0)
                        {
                            nowPage--;
                        }
                    }
                }
            }

            //ページ数分の中身を強制的に閉じる
            for (int i = 0; i < page; i++)
            {
                // Every page is hidden first, so exactly one child is visible after the next line.
                SkillPanels[PanelNum].transform.GetChild(i).gameObject.SetActive(false);
            }

            //見るページを更新
            SkillPanels[PanelNum].transform.GetChild(nowPage).gameObject.SetActive(true);

            //最後のページまで見た時
            if (nowPage == page - 1)
            {
                // This is set after the close check above, so reaching the last page lets the jump
                // key close the panel from the next frame on.
                allLook = true;
            }
        }
    }

    //操作説明画像を開く処理
    public void PanelDisplay()
    {
        //操作説明画像を開く
        PanelNum = dropdown.value;
        // The page count is read again because the chosen panel can have a different number of
        // children from the one read in Start.
        page = SkillPanels[PanelNum].transform.childCount;
        SkillPanels[dropdown.value].SetActive(true);
    }
}
