/*
 * Places this object each frame on the flat line that runs from the center object out toward the
 * player. It sits z units out from the world origin and y units up. The enemy's direction only
 * feeds targetVector, which plays no part in the position.
 */
using UnityEngine;

public class BossBattleCameraPosition : MonoBehaviour
{
    [SerializeField]
    private GameObject player;
    [SerializeField]
    private GameObject enemy;
    [SerializeField]
    private GameObject centerObj;

    [SerializeField]
    private float y;
    [SerializeField]
    private float z;

    private Vector3 targetVector;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 playerPos = player.transform.position;
        Vector3 enemyPos = enemy.transform.position;
        Vector3 center = centerObj.transform.position;

        Vector3 playerCenterNormal = (playerPos - center);
        // The height is zeroed before normalizing, so the direction stays horizontal. If the
        // player stands straight above the center, the vector is zero and normalizing leaves it
        // zero.
        playerCenterNormal.y = 0;   playerCenterNormal = playerCenterNormal.normalized;

        Vector3 enemyCenterNormal = (enemyPos - center);
        enemyCenterNormal.y = 0; enemyCenterNormal = enemyCenterNormal.normalized;

        targetVector = (playerCenterNormal + enemyCenterNormal) * z;
        targetVector.y = y;

        // The center is used only for direction; the position is measured from the world origin.
        // For example, a player at (3,5,4) with the center at the origin gives the direction
        // (0.6,0,0.8); with z=10 and y=2 the result is (6,2,8).
        transform.position = playerCenterNormal * z + Vector3.up * y;
    }
}
