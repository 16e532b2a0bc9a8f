/*
 * Collects parts: when a Bolt-tagged collider enters the trigger, Item is hidden, PartsNum on this
 * object's Item_Manager goes up by one, and the text shows it as ×n.
 */
using UnityEngine;
using UnityEngine.UI;

public class GimmickItem_Manager : MonoBehaviour
{
    [Header("プレイ画面に表示するアイテムのイメージ")]
    [SerializeField]
    private GameObject Item_Image;

    [Header("数を表示するテキスト")]
    public Text PartsNum_Text;

    [Header("集める部品")]
    [SerializeField]
    private GameObject Item;

    private Item_Manager item_manager;

    // Start is called before the first frame update
    void Start()
    {
        // Item_Manager must be on this same object, because OnTriggerEnter writes its PartsNum.
        item_manager = GetComponent<Item_Manager>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Bolt"))
        {
            Item.gameObject.SetActive(false);
            item_manager.PartsNum += 1;
            PartsNum_Text.text = "×" + item_manager.PartsNum.ToString();
        }
    }
}
