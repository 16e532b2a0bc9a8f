/*
 * Keeps the linked floor unbreakable until the chip is collected. It then shrinks the lock
 * objects, removes the lock box and pops in the chip icon.
 */
using UnityEngine;

using DG.Tweening;

public class THchipUIAnimation : MonoBehaviour
{
    [SerializeField] RectTransform thRect;
    [SerializeField] GameObject lockBox;
    [SerializeField] GameObject[] lockObjs = new GameObject[0];

    [SerializeField] BreakFloor breakS;

    // Start is called before the first frame update
    void Start()
    {
        if(breakS != null)
        {
            breakS.canBreak = false;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void GetTHUI()
    {
        foreach (GameObject lockObj in lockObjs)
        {
            lockObj.transform.DOScale(new Vector3(0.0f, 0.0f, 0.0f), 1.0f).OnComplete(() =>
            {
                // Each lock object's tween requests destroying the same lock box when it
                // completes.
                Destroy(lockBox);
            });
        }

        if (breakS != null)
        {
            breakS.canBreak = true;
        }
        // The icon grows to full scale over 2 s with an elastic ease.
        thRect.DOScale(1.0f, 2.0f).SetEase(Ease.OutElastic);
    }
}
