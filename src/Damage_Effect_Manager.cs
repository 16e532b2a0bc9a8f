using UnityEngine;

/// <summary>
/// Caches the enemy health component on the same object.
/// </summary>
public class Damage_Effect_Manager : MonoBehaviour
{
    EnemyHP_Manager enemyHp_manager;
    public GameObject effect;
    GameObject inst;
    // Start is called before the first frame update
    void Start()
    {
        enemyHp_manager = GetComponent<EnemyHP_Manager>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    
}
