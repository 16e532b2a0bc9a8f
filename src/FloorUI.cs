/*
 * Shows a floor's title panel when the player or its heart object enters this trigger; on the last
 * floor it starts the tutorial-clear sequence instead. Entry fires once: enableScript is cleared
 * on entry and is only set again when another floor's trigger calls FloorReset on it. On a normal
 * floor the panel fades in at screen centre. Two seconds later it shrinks to half size and slides
 * its anchors to the upper right, and the explanation is shown when that finishes. The delayed
 * steps use Invoke with method names as strings, so renaming those methods breaks the chain.
 */
using UnityEngine;
using Cinemachine;

using DG.Tweening;

public class FloorUI : MonoBehaviour
{
    [SerializeField] bool lastFloor;
    [SerializeField] CanvasGroup targetPanel;
    [SerializeField] CanvasGroup[] floorPanels = new CanvasGroup[0];
    [SerializeField] GameObject playerCol;
    [SerializeField] GameObject heart;

    [HideInInspector] public bool enableScript = true;

    RectTransform rectT;
    /// <summary>
    /// True from panel entry until the shrink animation finishes.
    /// </summary>
    [HideInInspector] public bool now;

    [SerializeField] UISE player;

    [SerializeField] GameObject cannotOut;

    [SerializeField] FloorUI[] floorResets;

    [SerializeField]
    UI_Explanation explanationS;
    [SerializeField] CinemachineVirtualCamera tutrialClearCam;

    [SerializeField]
    UnityEngine.UI.Dropdown dropdown;

    // Start is called before the first frame update
    void Start()
    {
        rectT = targetPanel.GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        if (enableScript)
        {
            if (other.gameObject == playerCol || other.gameObject == heart)
            {
                enableScript = false;

                if (cannotOut != null)
                {
                    cannotOut.SetActive(true);
                }

                // Re-arms the listed floors so their panels can show again when those floors are
                // re-entered.
                if (floorResets.Length != 0)
                {
                    foreach (var floorR in floorResets)
                    {
                        floorR.FloorReset();
                    }
                }
                if (!lastFloor)
                {
                    player.windAisacPassIn = true;

                    if (gameObject.name == "floor_1_area")
                    {
                        player.BackGroundMusic((int)MATEL_BGM.freerun);

                        player.pipeAisac = false;
                    }
                    now = true;
                    foreach (var floorPanel in floorPanels)
                    {
                        floorPanel.gameObject.SetActive(false);
                    }
                    // With both anchors at 0.5 the panel sits at screen centre at full size before
                    // the one-second fade-in.
                    rectT.anchorMax = new Vector2(0.5f, 0.5f);
                    rectT.anchorMin = new Vector2(0.5f, 0.5f);
                    rectT.localScale = new Vector2(1.0f, 1.0f);
                    targetPanel.alpha = 0f;
                    targetPanel.gameObject.SetActive(true);
                    targetPanel.DOFade(1f, 1f).SetEase(Ease.OutQuad);
                    Invoke("HidingText", 2.0f);
                }
                else
                {
                    targetPanel.DOFade(0f, 1f).SetEase(Ease.OutQuad);
                    Invoke("TutrialClear", 1.0f);
                    cannotOut.SetActive(false);
                    player.windAisacPassIn = false;
                }
            }
        }
    }

    void HidingText()
    {
        // Both anchors tween to the same point, moving the panel toward the upper right while its
        // scale halves; the explanation waits for the scale tween to complete.
        rectT.DOAnchorMax(new Vector2(0.86f, 0.88f), 1f).SetEase(Ease.OutQuad);
        rectT.DOAnchorMin(new Vector2(0.86f, 0.88f), 1f).SetEase(Ease.OutQuad);
        rectT.DOScale(new Vector2(0.5f, 0.5f), 1f).SetEase(Ease.OutQuad).OnComplete(() =>
        {
            now = false;
            explanationS.DisplayExplanation();
        });
    }

    public void FloorReset()
    {
        enableScript = true;
    }

    void TutrialClear()
    {
        // Raises the camera's priority to 10 for Cinemachine's selection; the explanation follows
        // 2.5 s later, 3.5 s after entry.
        tutrialClearCam.Priority = 10;
        Invoke("DelayDisplay", 2.5f);
    }

    void DelayDisplay()
    {
        explanationS.DisplayExplanation();
    }
}
