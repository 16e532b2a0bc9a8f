/*
 * Drives a NavMesh agent around patrol points and chases the player when seen. The player is seen
 * when within enemySeachDirection and within enemySearchAngle degrees of forward on either side;
 * the destination then follows the player at runSpeed. After sight is lost the Chase state holds
 * for enemyChaseTime seconds, then switches to BackPosition and clears isChase. After that,
 * patrolling resumes at walkSpeed and the route advances whenever the agent arrives.
 */
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent))]

public class EnemyPatrolA : MonoBehaviour
{
	NavMeshAgent navMesh;
	[Header("プレイヤー(Matel_and_pauseUI_Set)")]
	public GameObject Player;
	[Header("敵の巡回経路")]
	public Transform[] PatrolRoute;

	[Header("敵の索的距離")]
	[Range(0f, 20f)]
	public float enemySeachDirection = 5.0f;
	[Header("敵の索的角度")]
	[Range(0f, 180f)]
	public float enemySearchAngle = 60;
	[Header("敵の速さ")]
	public float runSpeed;
	public float walkSpeed;
	[Header("敵が追いかける時間")]
	public float enemyChaseTime = 2f; //追いかける時間
	public bool isChase;
	int routeNo = 0;//巡回する場所
	bool isHIde;
	float time = 0;
	Damage_Manager damage_manager;
	EnemyStatus enemyStatus;
	public enum EnemyStatus
	{
		Patrol,
		Chase,
		BackPosition
	}
	void Start()
	{
		navMesh = this.GetComponent<NavMeshAgent>();
		damage_manager = Player.GetComponent<Damage_Manager>();
	}
	void Update()
	{
		var playerDirection = Player.transform.position - this.transform.position;
		// SignedAngle returns -180 to 180, so its size is checked against the search angle on
		// either side.
		var angle = Vector3.SignedAngle(this.transform.forward, playerDirection, Vector3.up);
		if (playerDirection.magnitude <= enemySeachDirection && Mathf.Abs(angle) <= enemySearchAngle)
		{
			enemyStatus = EnemyStatus.Chase;
			isChase = true;
			Chase();
		}
		else if (enemyStatus == EnemyStatus.Chase)
		{
			// The chase timer only counts while out of sight and is reset only when it runs out.
			time += Time.deltaTime;
			if (time > enemyChaseTime)
			{
				time = 0.0f;
				enemyStatus = EnemyStatus.BackPosition;
				isChase = false;
			}
		}
		else if (PatrolRoute.Length > 0)
		{
			// With no route, as in ChangeRoute, the enemy stays where it is.
			navMesh.destination = PatrolRoute[routeNo].position;
			navMesh.speed = walkSpeed;
		}

		// Arrival within 0.1 units advances the route only when isChase is false, so during a
		// chase and its grace period the current point is kept.
		if (navMesh.remainingDistance < 0.1f)
		{
			if (!isChase)
			{//追いかけない時
				ChangeRoute();
			}
		}
	}
	public void ChangeRoute()
	{
		if (PatrolRoute.Length == 0)
		{//巡回点が設定されていなかったら何も行わない
			return;
		}
		// Wraps around; with three points routeNo goes 0, 1, 2, 0.
		routeNo = (routeNo + 1) % PatrolRoute.Length;
		navMesh.destination = PatrolRoute[routeNo].position;
	}
	public void Attack()
	{
		// Sets a flag on the player's Damage_Manager; nothing in this class calls Attack.
		damage_manager.OnDamage = true;
	}
	public void Chase()
	{//追いかける
		navMesh.destination = Player.transform.position;
		navMesh.speed = runSpeed;
	}
}
