/*
 * Counts coins touched by the attached trigger: each Coin-tagged collider that enters is
 * destroyed, the count goes up by one, and the text shows the new total.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollectionItem_Manager : MonoBehaviour
{
    [Header("コインのprefab置き場")]
    [SerializeField]
    private GameObject CoinPrefab;

    [HideInInspector]
    public int CoinNum;

    [Header("数を表示するテキスト")]
    public Text Count_Text;

    // Start is called before the first frame update
    void Start()
    {
        CoinNum = 0;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Coin"))
        {
            Destroy(other.gameObject);
            CoinNum += 1;
            Count_Text.text = CoinNum.ToString();

        }
    }
}
