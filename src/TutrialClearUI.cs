/*
 * Handles input on the tutorial clear screen. While selectUI is shown, the jump key sets the
 * explanation page to 1. Submit leaves the tutorial: it stops the current sound, moves the falling
 * object, the player and the heart to fixed positions, restores time, lowers the clear camera, and
 * shrinks this panel before hiding it and unpausing. While selectUI is hidden, the jump key
 * reloads the active scene.
 */
using Cinemachine;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class TutrialClearUI : MonoBehaviour
{
    [SerializeField] private UI_Explanation uiEx;
    [SerializeField] private CinemachineVirtualCamera tutrialClearCam;
    [SerializeField] private GameObject player;
    [SerializeField] private Vector3 bossPos;
    [SerializeField] private GameObject selectUI;
    [SerializeField] private GameObject quitUI;
    [SerializeField] private PauseUI pauseUI;
    [SerializeField] private KeyController kc;
    [SerializeField] private GameObject mochiHeart;
    [SerializeField] private FallBack fb;
    [SerializeField] private UISE uise;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (selectUI.activeSelf)
        {
            if (kc.JumpKeyDown())
            {
                uiEx.nowPage = 1;
            }
            else if (Input.GetButtonDown("Submit"))
            {
                uise.cas.Stop();
                // The music cue sheet swap and the playback of cue 5 both wait one second after
                // the stop.
                DOVirtual.DelayedCall(1f, () => { uise.cas.cueSheet = "MATEL_MUSIC"; });
                DOVirtual.DelayedCall(1f, () =>
                {
                    uise.cas.Play(5);

                });
                fb.gameObject.transform.position = new Vector3(0, 180, 0);
                fb.target = bossPos;
                player.transform.position = Vector3.zero;
                mochiHeart.transform.position = Vector3.zero;
                // Time scale returns to 1 before the shrink tween starts, because DOTween tweens
                // run on scaled time by default.
                Time.timeScale = 1f;
                tutrialClearCam.Priority = 0;
                GetComponent<RectTransform>().DOScale(Vector3.zero, 0.2f).OnComplete(() =>
                {
                    gameObject.SetActive(false);
                    pauseUI.OnPause = false;
                });
            }
        }
        else
        {
            if (kc.JumpKeyDown())
            {
                SceneManager.LoadScene(SceneManager.GetActiveScene().name);
            }
        }
    }
}
