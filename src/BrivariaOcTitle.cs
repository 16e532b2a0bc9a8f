/*
 * Runs the title screen. Start frees and shows the cursor, turns on the first pause UI element and
 * hides the second. The button handlers start play, open the pause panel or quit. StartButton
 * enables the character and material components, clears PauseUI's title flag, swaps the title
 * objects for the gameplay ones, and drops the virtual camera's priority to 0 so a higher-priority
 * Cinemachine camera takes over.
 */
using UnityEngine;
using Cinemachine;
using UnityEngine.SceneManagement;
using DG.Tweening;
public class BrivariaOcTitle : MonoBehaviour
{
    [SerializeField] CinemachineVirtualCamera cvc;

    [Header("スタート時")]
    [SerializeField] GameObject[] s_hideObjects;
    [SerializeField] GameObject[] s_appearObjects;
    [SerializeField] MaterialMochiMochi mmm;
    [SerializeField] PlayerMove pm;
    [SerializeField] CharaCont_Manager _charaCont;

    [Header("オプション選択時")]
    [SerializeField] GameObject[] o_hideObjects;
    [SerializeField] GameObject[] o_appearObjects;

    public GameObject[] _PauseUI;
    public GameObject[] Titles;
    public PauseUI _pauseUI;
    // Start is called before the first frame update
    void Start()
    {
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;

        //タイトル時のみ表示し始めに非表示
        _PauseUI[0].SetActive(true);

        Adj();
    }

    // Update is called once per frame
    void Update()
    {
    }
    public void StartButton()
    {
        mmm.enabled = true;
        _charaCont.enabled = true;
        _pauseUI.OnTitle = false;
        for (int i = 0; i < s_hideObjects.Length; i++)
        {
            s_hideObjects[i].SetActive(false);
        }

        for (int i = 0; i < s_appearObjects.Length; i++)
        {
            s_appearObjects[i].SetActive(true);
        }

        cvc.Priority = 0;
    }

    public void ShutButton()
    {
        // Application.Quit has no effect inside the Unity editor, only in a built player.
        Application.Quit();
    }

    public void OptionButton()
    {
        _pauseUI.OnPausePanel();
    }
    /// <summary>
    /// Needs _PauseUI to hold at least two elements; index 1 is hidden here.
    /// </summary>
    public void Adj()
    {
        _PauseUI[1].SetActive(false);
    }
}
