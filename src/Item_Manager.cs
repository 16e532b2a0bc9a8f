using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Removes the breakable wall once a part is held and the switch allows it.
/// </summary>
public class Item_Manager : MonoBehaviour
{
    [Header("壊れる壁置き場")]
    [SerializeField]
    private GameObject BreakWall;

    [HideInInspector]
    public int PartsNum;

    [Header("累計ポイント")]
    public int[] Bonus;

    private Switch_Manager switch_mag;

    // Start is called before the first frame update
    void Start()
    {
        switch_mag = GetComponent<Switch_Manager>();
    }

    // Update is called once per frame
    void Update()
    {
        // Checked every frame, so the wall goes as soon as both conditions hold.
        if ((PartsNum >= 1) && switch_mag.CanBreak)
        {
            Destroy(BreakWall);
        }

        // Bonus needs at least two entries or this indexing fails.
        if (PartsNum < Bonus[0])
        {
            int BonusCount = PartsNum;
            int BonusPoint = Bonus[1];
        }
    }
}
