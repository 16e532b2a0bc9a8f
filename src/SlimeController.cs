/*
 * Patrols an enemy through the points in turn using its NavMeshAgent and chases the object named
 * "Matel" based on distance. Chasing starts closer than trackingRange and stops only beyond
 * quitRange, so with 3 and 5, anywhere between them the enemy keeps its current mode. The enemy
 * destroys itself once its LifeResource's responce is true. Each frame it turns to face the way it
 * actually moved.
 */
using UnityEngine;
using UnityEngine.AI;

// 敵キャラクターを巡回移動させるスクリプト
[RequireComponent(typeof(NavMeshAgent))]
    public class SlimeController : MonoBehaviour
    {
        public Transform[] points;          // 巡回ポイント
        [SerializeField]
        private int destPoint = 0;          // 現在の目的位置
        private NavMeshAgent agent;         // エージェント
        private Vector3 playerPos;        // プレイヤーの位置
        private GameObject player;          //プレイヤーのオブジェクト
        private float distance;           // プレイヤーとの差
        [SerializeField]
        private bool tracking = false;      // 追跡中か
        [SerializeField]
        private float trackingRange = 3f;   // この距離まで近づいたら追跡する
        [SerializeField]
        private float quitRange = 5f;       // この距離まで離れたら追跡をやめる
        [SerializeField]
        private LifeResource lr;          //LifeResourceのリソース
        Vector3 latePos; //一フレーム前の敵の位置

        private void Start()
        {
            lr = GetComponent<LifeResource>();
            agent = GetComponent<NavMeshAgent>();

            // 自動でブレーキをかけないようにする
            agent.autoBraking = false;

            // 最初の目的地に設定する
            GotoNextPoint();
            // Looks up the object named exactly "Matel"; if none exists, Update fails when it
            // reads player.transform.
            player = GameObject.Find("Matel");
        }

        private void Update()
        {
            
            // Destroy takes effect at the end of the frame, so the rest of this Update still runs.
            if(lr.responce)
            {
                Destroy(gameObject);
            }

            // プレイヤーとの距離取得
            playerPos = player.transform.position;
            distance = Vector3.Distance(transform.position, playerPos);


            if (tracking)
            {
                // 一定以上離れたら追跡やめる
                if (distance > quitRange)
                {
                    // Tracking is cleared, but the destination is still set to the player this
                    // frame; patrol resumes from the next frame.
                    tracking = false;
                }
                agent.destination = playerPos;
            }
            else
            {
                // プレイヤーと近づいたら追跡する
                if (distance < trackingRange)
                {
                    tracking = true;
                }
                // エージェントが現在の目的地に近づいたら、次の目的地にする
                if (!agent.pathPending && agent.remainingDistance < 0.5f)
                {
                    GotoNextPoint();
                }
            }

            //向きの設定
            Vector3 diffPos = transform.position - latePos;
            latePos = transform.position;

            if(diffPos.magnitude > 0.01f)
            {
                transform.rotation = Quaternion.LookRotation(diffPos);
            }
        }

        private void GotoNextPoint()
        {
            // 設定された目的位置がない場合、処理しない
            if (points.Length == 0)
            {
                return;
            }

            // エージェントの目的地を設定し、移動させる
            agent.destination = points[destPoint].position;

            // 目的位置をシーケンシャルに選択し
            // 配列の終端に到達したら、配列の先頭に戻る
            destPoint = (destPoint + 1) % points.Length;
        }

        // シーンビューに追跡範囲を赤い線、追跡をやめる範囲を青い線で描画する
        private void OnDrawGizmosSelected()
        {
            // 色を設定する
            Gizmos.color = Color.red;
            // レンジを元に球体そ描画
            Gizmos.DrawWireSphere(transform.position, trackingRange);

            Gizmos.color = Color.blue;
            Gizmos.DrawWireSphere(transform.position, quitRange);
        }
    }
