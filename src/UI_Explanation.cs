/*
 * Shows a paged explanation panel and pauses the game. The panel is chosen from UI_explanation by
 * the dropdown's value, or index 0 when there is no dropdown, and its pages are the panel's
 * children. DisplayExplanation opens the panel once, scales it up with DOTween and sets timeScale
 * to 0 when the tween completes. Update moves between pages, and once the last page has been seen,
 * the jump key closes the panel and restores time and PauseUI. Under the root named
 * "Matel_and_pauseUI_Set", the panel opens automatically and closing it also reloads the active
 * scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class UI_Explanation : MonoBehaviour
{
    [SerializeField] private GameObject[] UI_explanation;
    [SerializeField] private Dropdown dropdown;
    public GameObject player;
    public GameObject Heart;

    [Header("動作範囲")]
    [HideInInspector] [SerializeField] Vector3 center;
    Vector3 pos;
    [SerializeField] float height = 0;
    [SerializeField] float radius = 0;
    int page;
    public int nowPage = 0;

    bool allLook = false;
    [HideInInspector] public bool flag_Key = true;

    [SerializeField] bool canClose = true;
    [SerializeField] bool canChangePage = true;

    [SerializeField]KeyController kc;
    [SerializeField]private GameObject pauseUIObj;
    private PauseUI pauseUI;

    void Start()
    {
        UI_explanation[dropdown != null ? dropdown.value : 0].GetComponent<RectTransform>().localScale = Vector3.zero;
        UI_explanation[dropdown != null ? dropdown.value : 0].SetActive(false);
        center = this.transform.position;
        height = this.transform.localScale.y;
        radius = this.transform.localScale.z;
        // page is the number of children, so nowPage ranges from 0 to page - 1.
        page = UI_explanation[dropdown != null ? dropdown.value : 0].transform.childCount;
        pauseUI = pauseUIObj.GetComponent<PauseUI>();
    }

    void Update()
    {
        if (transform.root.gameObject.name == "Matel_and_pauseUI_Set")
        {
            // This is called every frame, but flag_Key lets it act only on the first call.
            DisplayExplanation();
        }

        if (UI_explanation[dropdown != null ? dropdown.value : 0].activeSelf)
        {
            // Closing needs allLook, so the last page must have been reached at least once, and
            // canClose must be true.
            if (kc.JumpKeyDown() && allLook && canClose)
            {
                // Time is restored before the panel shrinks, because the DOTween scale tween
                // follows scaled time by default and would not advance at 0.
                Time.timeScale = 1;
                if (transform.root.gameObject.name == "Matel_and_pauseUI_Set")
                {
                    SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                }

                UI_explanation[dropdown != null ? dropdown.value : 0].GetComponent<RectTransform>().DOScale(Vector3.zero, 0.2f).OnComplete(() =>
                {
                    UI_explanation[dropdown != null ? dropdown.value : 0].SetActive(false);

                    pauseUI.OnPause = false;
                    pauseUI.PlayPanel.SetActive(true);
                });
            }
            else
            {
                // Forward and back are clamped at the ends and don't wrap. Example: with 3 pages,
                // nowPage stops at 2.
                if(Input.GetMouseButtonDown(0) || kc.NextModeKeyDown())
                {
                    if(canChangePage)
                    {
                        if (nowPage < page - 1)
                        {
                            nowPage++;
                        }
                    }
                }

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

            //子要素（イラストパネル）の設定
            for(int i = 0; i < page; i++)
            {
                UI_explanation[dropdown != null ? dropdown.value : 0].transform.GetChild(i).gameObject.SetActive(false);
            }

            UI_explanation[dropdown != null ? dropdown.value : 0].transform.GetChild(nowPage).gameObject.SetActive(true);

            if(nowPage == page - 1)
            {
                // allLook is never reset here, so paging back after the last page still allows
                // closing.
                allLook = true;
            }
        }
    }

    public void DisplayExplanation()
    {
        if (flag_Key)
        {
            UI_explanation[dropdown != null ? dropdown.value : 0].SetActive(true);

            if(!pauseUI.OnPause)
            {
                pauseUI.OnPause = true;
            }

            // timeScale is set to 0 only in OnComplete; at 0, this scaled-time tween could not
            // finish growing.
            UI_explanation[dropdown != null ? dropdown.value : 0].GetComponent<RectTransform>().DOScale(Vector3.one * 1.15f, 0.2f).OnComplete(() =>
            {
                Time.timeScale = 0;
            });

            // Nothing in this class sets flag_Key back to true, so a second call does nothing.
            flag_Key = false;
        }
    }
}
