/*
 * Hides wallObj while a countdown runs after the Neji reports attacked, allowing two seconds per
 * mark. The marks' materials show the time left. When the countdown reaches zero, it clears the
 * Neji's attacked flag and tweens nejiObj to local z -6.
 */
using UnityEngine;
using DG.Tweening;

public class BossWallInvisible : MonoBehaviour
{
    [SerializeField] private GameObject wallObj;
    [SerializeField] private GameObject nejiObj;
    [SerializeField] private Neji neji;
    [SerializeField] private Material[] mats;
    [SerializeField] private GameObject[] marks;
    private bool counting = false;
    private float nowCount;

    // Update is called once per frame
    void Update()
    {
        // nowCount keeps falling while idle, so it stays at or below zero and every mark then
        // shows mats[0].
        nowCount -= Time.deltaTime;
        if(neji.attacked && !counting) 
        { 
            counting = true;
            nowCount = marks.Length * 2;
        }

        for(int i = 0; i < marks.Length; i++)
        {
            // Example with three marks: the countdown starts at 6. At 3.5, 3.5/2 = 1.75, so marks
            // 0 and 1 get mats[1] and mark 2 gets mats[0].
            if(nowCount / 2 <= i) { marks[i].GetComponent<MeshRenderer>().material = mats[0]; }
            else { marks[i].GetComponent<MeshRenderer>().material = mats[1]; }
        }

        if(nowCount <= 0 && counting) { neji.attacked = false; counting = false; nejiObj.transform.DOLocalMoveZ(-6,0.05f).OnComplete(() => {}); }

        wallObj.SetActive(!counting);
    }
}
