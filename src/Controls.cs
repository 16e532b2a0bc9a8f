/*
 * Uses the same page loop as the dropdown help panel, with two sets of four skill panels and two
 * control images chosen by the dropdown. Value 0 uses SkillPanels 0 to 3 and Controls_Image[0];
 * value 1 uses SkillPanels 4 to 7 and Controls_Image[1]. ControlsDisplay runs at Start and from
 * the language switch, and shows the control image for the current value. Each skill method hides
 * both images, restarts at page 0, points PanelNum and page at its panel and shows it while hiding
 * the other three of that set. Update then pages through the panel that PanelNum names.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Controls : MonoBehaviour
{
    //testプレイヤーの方で，開けるようにしてるから問題ない．
    [HideInInspector]
    public bool flag_Key = true;

    //SkillPanel操作画像
    [SerializeField]
    private GameObject[] Controls_Image;

    [SerializeField]
    //閉じる機能を使わないならチェック
    private bool canClose = true;

    [SerializeField]
    //パネルめくる機能を使わないならチェック
    private bool canChangePage = true;

    /// <summary>
    /// Needs at least eight entries: 0 to 3 for dropdown value 0 and 4 to 7 for value 1, in the
    /// order the four display methods use.
    /// </summary>
    [SerializeField]
    //開いたページを格納
    private GameObject[] SkillPanels;

    int PanelNum;

    //ページ数を格納
    int page;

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
        // Running this at Start leaves only the control image of the current set visible before
        // any skill button is pressed.
        ControlsDisplay();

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
                // Same close rule as in the page loop: time scale goes back to 1, and the scene
                // reloads only under a root object with this name.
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
                SkillPanels[PanelNum].transform.GetChild(i).gameObject.SetActive(false);
            }

            //見るページを更新
            SkillPanels[PanelNum].transform.GetChild(nowPage).gameObject.SetActive(true);

            //最後のページまで見た時
            if (nowPage == page - 1)
            {
                // The display methods never clear allLook, so once any panel has been read to its
                // end, later panels can be closed from any page.
                allLook = true;
            }
        }
    }

    public void ControlsDisplay()
    {
        // Value 0 handles the first set. Values other than 0 and 1 change nothing in this method.
        if(dropdown.value == 0)
        {
            //鉄操作画像を開く
            Controls_Image[0].SetActive(true);
            //ゴム操作画像を閉じる
            Controls_Image[1].SetActive(false);
            //鉄全てのスキル説明の画像を閉じる
            SkillPanels[0].SetActive(false);
            // Only this set's panels are hidden here; panels 4 to 7 keep their current state.
            SkillPanels[1].SetActive(false);
            SkillPanels[2].SetActive(false);
            SkillPanels[3].SetActive(false);
        }

        if(dropdown.value == 1)
        {
            //鉄操作画像を閉じる
            Controls_Image[0].SetActive(false);
            //ゴム操作画像を開く
            Controls_Image[1].SetActive(true);
            //ゴム全てのスキル説明の画像を閉じる
            SkillPanels[4].SetActive(false);
            SkillPanels[5].SetActive(false);
            // The same goes for the second set: panels 0 to 3 are left as they are.
            SkillPanels[6].SetActive(false);
            SkillPanels[7].SetActive(false);
        }
    }


    //以下鉄のスキル説明画像を開く処理
    //鉄のスキル説明画像を開く
    public void IronSkillDisplay()
    {
        // Each skill view starts from its first page, while allLook keeps its value.
        nowPage = 0;

        //鉄操作画像を閉じる
        Controls_Image[0].SetActive(false);
        // Both control images are hidden whatever the dropdown value is, so only the skill panel
        // stays on screen.
        Controls_Image[1].SetActive(false);

        if(dropdown.value == 0)
        {
            //鉄操作説明のページ
            PanelNum = 0;
            //ページ数を入れてる
            page = SkillPanels[PanelNum].transform.childCount;
            //鉄ページを開く
            SkillPanels[0].SetActive(true);
            //ゴム全ページを閉じる
            SkillPanels[1].SetActive(false);
            //ガラス全ページを閉じる
            SkillPanels[2].SetActive(false);
            //その他全ページを閉じる
            SkillPanels[3].SetActive(false);
        }

        // Example: with value 1 this uses panel 4, reads its child count as page and shows it
        // while 5, 6 and 7 are hidden.
        if(dropdown.value == 1)
        {
            //鉄操作説明のページ
            PanelNum = 4;
            //ページ数を入れてる
            page = SkillPanels[4].transform.childCount;
            //鉄ページを開く
            SkillPanels[4].SetActive(true);
            //ゴム全ページを閉じる
            SkillPanels[5].SetActive(false);
            //ガラス全ページを閉じる
            SkillPanels[6].SetActive(false);
            //その他全ページを閉じる
            SkillPanels[7].SetActive(false);
        }
    }


    //ゴムのスキル説明画像を開く
    public void RubberSkillDisplay()
    {
        // nowPage is reset before PanelNum changes, so the first Update after the switch shows
        // page 0 of the new panel.
        nowPage = 0;

        //鉄操作画像を閉じる
        Controls_Image[0].SetActive(false);
        Controls_Image[1].SetActive(false);
        
        if(dropdown.value == 0)
        {
            //ゴム操作説明のページ
            PanelNum = 1;
            //ページ数を入れてる
            page = SkillPanels[PanelNum].transform.childCount;
            //鉄ページを閉じる
            SkillPanels[0].SetActive(false);
            //ゴム全ページを開く
            SkillPanels[1].SetActive(true);
            //ガラス全ページを閉じる
            SkillPanels[2].SetActive(false);
            //その他全ページを閉じる
            SkillPanels[3].SetActive(false);
        }
        // The second set is offset by 4, so this button maps to 1 for value 0 and to 5 for value
        // 1.
        if(dropdown.value == 1)
        {
            //ゴム操作説明のページ
            PanelNum = 5;
            //ページ数を入れてる
            page = SkillPanels[5].transform.childCount;
            //鉄ページを閉じる
            SkillPanels[4].SetActive(false);
            //ゴム全ページを開く
            SkillPanels[5].SetActive(true);
            //ガラス全ページを閉じる
            SkillPanels[6].SetActive(false);
            //その他全ページを閉じる
            SkillPanels[7].SetActive(false);
        }
    }
    
    //ガラスのスキル説明画像を開く
    public void GlassSkillDisplay()
    {
        // The page count read just below still comes from the previous PanelNum. The matching
        // branch overwrites it, so it only remains when the dropdown value is neither 0 nor 1.
        nowPage = 0;

        //ページ数を入れてる
        page = SkillPanels[PanelNum].transform.childCount;

        //鉄操作画像を閉じる
        Controls_Image[0].SetActive(false);
        Controls_Image[1].SetActive(false);
        
        if(dropdown.value == 0)
        {
            // Third panel of the first set.
            PanelNum = 2;
            //ページ数を入れてる
            page = SkillPanels[PanelNum].transform.childCount;
            //鉄ページを閉じる
            SkillPanels[0].SetActive(false);
            //ゴム全ページを閉じる
            SkillPanels[1].SetActive(false);
            //ガラス全ページを開く
            SkillPanels[2].SetActive(true);
            //その他全ページを閉じる
            SkillPanels[3].SetActive(false);
        }
        
        if(dropdown.value == 1)
        {
            // Third panel of the second set: 2 + 4.
            PanelNum = 6;
            //ページ数を入れてる
            page = SkillPanels[6].transform.childCount;
            //鉄ページを閉じる
            SkillPanels[4].SetActive(false);
            //ゴム全ページを閉じる
            SkillPanels[5].SetActive(false);
            //ガラス全ページを開く
            SkillPanels[6].SetActive(true);
            //その他全ページを閉じる
            SkillPanels[7].SetActive(false);
        }
    }

    //もちもちのスキル説明画像を開く
    public void OtherDisplay()
    {
        // As in the glass method, the first page count is read from the previous panel and then
        // replaced inside the matching branch.
        nowPage = 0;

        //ページ数を入れてる
        page = SkillPanels[PanelNum].transform.childCount;

        //鉄操作画像を閉じる
        Controls_Image[0].SetActive(false);
        Controls_Image[1].SetActive(false);

        if(dropdown.value == 0)
        {
            //その他スキルのページ
            PanelNum = 3;
            //ページ数を入れてる
            page = SkillPanels[PanelNum].transform.childCount;
            //鉄ページを閉じる
            SkillPanels[0].SetActive(false);
            //ゴム全ページを閉じる
            SkillPanels[1].SetActive(false);
            //ガラス全ページを閉じる
            SkillPanels[2].SetActive(false);
            //その他全ページを開く
            SkillPanels[3].SetActive(true);
        }
        
        if(dropdown.value == 1)
        {
            // Last panel of the second set (3 + 4). Update then pages through its children.
            PanelNum = 7;
            //ページ数を入れてる
            page = SkillPanels[7].transform.childCount;
            //鉄ページを閉じる
            SkillPanels[4].SetActive(false);
            //ゴム全ページを閉じる
            SkillPanels[5].SetActive(false);
            //ガラス全ページを閉じる
            SkillPanels[6].SetActive(false);
            //その他全ページを開く
            SkillPanels[7].SetActive(true);
        }
    }
}
