/*
 * When a collider tagged METAL, RUBBER or GLASS enters this trigger, stores the checkpoint
 * position, raised 5 units, as the respawn point.
 */
using UnityEngine;

public class CheckPoint_Manager : MonoBehaviour
{


    [Header("チェックポイント入れ場")]
    [SerializeField] private Transform CheckPoint;


    /// <summary>
    /// While true, entering this trigger leaves the respawn point unchanged.
    /// </summary>
    public bool BossCheck;

    [Header("Respawn_ManagerPrefab入れ場")]
    public Respawn_Manager _respawn_Manager;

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
        
        if (other.gameObject.CompareTag("METAL") || other.gameObject.CompareTag("RUBBER") || other.gameObject.CompareTag("GLASS"))
        {

            if (BossCheck == false)
            {
                Debug.Log("Checkking");
                // A checkpoint at (10,0,3) sets the respawn point to (10,5,3).
                _respawn_Manager.RespawnPos.x = CheckPoint.transform.position.x;
                _respawn_Manager.RespawnPos.y = CheckPoint.transform.position.y+5;
                _respawn_Manager.RespawnPos.z = CheckPoint.transform.position.z;
                
            }

        }
    }
}
