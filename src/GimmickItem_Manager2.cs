/*
 * Lets the player carry this object: on touching a METAL, RUBBER or GLASS tagged collider, it
 * becomes a child of the player, shrinks to SmallScale and sits at the hand; CanselParent detaches
 * it again.
 */
using UnityEngine;

public class GimmickItem_Manager2 : MonoBehaviour
{
    [Header("プレイヤー")]
    [SerializeField]
    private GameObject Player;

    [Header("プレイヤーの手")]
    [SerializeField]
    private GameObject PlayerHand;

    [Header("プレイヤーの手に乗せる位置")]
    public Vector3 OnHandPoint;

    public Vector3 SmallScale;

    public bool isHandObj;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("METAL") || other.CompareTag("RUBBER") || other.CompareTag("GLASS"))
        {
            transform.parent = Player.transform;
            // Placed once in world space; as a child, it then follows the player.
            this.transform.position = PlayerHand.transform.position + OnHandPoint;
            transform.localScale = new Vector3(SmallScale.x, SmallScale.y, SmallScale.z);
            isHandObj = true;
        }
    }

    public void CanselParent()
    {
        gameObject.transform.parent = null;
    }
}
