/*
 * A trigger zone that runs one encounter through phase: 0 waiting, 1 fighting, 2 cleared. A
 * PlayerMove body that is not shattered (flag_Glass false) entering in phase 0 turns the zone's
 * collider off, grows the wall to targetScale and activates every target. Update then waits until
 * every target slot compares equal to null, as destroyed Unity objects do. It then shows the
 * rewards and flattens the wall, disabling it 0.2 seconds later.
 */
using UnityEngine;
using DG.Tweening;

public class CanBattleZone : MonoBehaviour
{
    [SerializeField]
    private int phase;
    [SerializeField]
    private GameObject wallObj;
    [SerializeField]
    private Vector3 targetScale;
    [SerializeField]
    private GameObject[] targets;
    [SerializeField]
    private GameObject rewards;

    // スクリプトの初期化
    void Start()
    {

    }

    // スクリプトの更新
    void Update()
    {
        if (phase == 1)
        {
            // Starts at the full count and subtracts each null slot; with 3 targets and 2
            // destroyed it ends at 1, so the phase stays 1.
            int enemyCount = targets.Length;

            for (int i = 0; i < targets.Length; i++)
            {
                if (targets[i] == null)
                {
                    enemyCount--;
                }
            }
            if (enemyCount == 0)
            {
                // Moving to phase 2 first stops this block from firing again next frame.
                phase = 2;
                RewardsAppear();
            }
        }
    }

    void RewardsAppear()
    {
        rewards.SetActive(true);
        wallObj.transform.DOScale(new Vector3(0.9f, 0.0f, 0.9f), 0.2f);
        Invoke("ForInv", 0.2f);
    }

    void ForInv()
    {
        wallObj.SetActive(false);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.GetComponent<PlayerMove>() && phase == 0 && !other.gameObject.GetComponent<PlayerMove>().flag_Glass)
        {
            // Without this the zone could fire again once the phase returned to 0.
            GetComponent<Collider>().enabled = false;
            wallObj.SetActive(true);
            wallObj.transform.DOScale(targetScale, 0.2f);

            for (int i = 0; i < targets.Length; i++)
            {
                targets[i].SetActive(true);
            }
            phase = 1;
        }
    }
}
