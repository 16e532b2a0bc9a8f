using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// A NavMeshAgent is required because Start fetches it without a null check.
/// </summary>
[RequireComponent(typeof(NavMeshAgent))]
public class NvmeshTest : MonoBehaviour
{
    public GameObject hipDropGroundA;
    private NavMeshAgent navMeshAgent;
    private Vector3 EnemyPosition;
    // Start is called before the first frame update
    void Start()
    {
        // NavMeshAgentコンポーネントを取得
        navMeshAgent = GetComponent<NavMeshAgent>();

        // 自分の現在地を設定
        EnemyPosition = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // 目的地までの距離が0.1mもなかったら
        if (navMeshAgent.remainingDistance < 0.1f)
        {
            // 初期位置に戻る処理
            navMeshAgent.SetDestination(EnemyPosition);
        }

        if (hipDropGroundA.GetComponent<HipDropGroundA>().hipDrop)
        {
            navMeshAgent.SetDestination(hipDropGroundA.GetComponent<HipDropGroundA>().hipDropPosition);
            // The flag is cleared so a hip drop is only followed once. If there are several
            // agents, only the first one to read it reacts.
            hipDropGroundA.GetComponent<HipDropGroundA>().hipDrop = false;
        }
    }
}
