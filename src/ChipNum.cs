/*
 * Counts collected chips and writes the total into the on-screen counter and into a closing
 * message that reports it out of 4.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChipNum : MonoBehaviour
{
    public int chipCount;
    [SerializeField]
    private Text chipText;
    [SerializeField]
    private Text FeedScore;

    // スクリプトの初期化
    void Start()
    {

    }

    // スクリプトの更新
    void Update()
    {

    }
    public void chipScoreAdd()
    {
        chipCount++;
        chipText.text = string.Format("× {0}", chipCount);
        FeedScore.text = string.Format("プレイありがとう！\n手に入れたチップは {0}/4個！", chipCount);
    }
}
