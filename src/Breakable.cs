using UnityEngine;

public class Breakable : MonoBehaviour
{
    [SerializeField] private GameObject parts;
    // Start is called before the first frame update

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Turns off the collider and hides the prop on the next Invoke tick; the direction computed
    /// here is not applied to anything.
    /// </summary>
    public void HipAttackBreak()
    {
        GetComponent<MeshCollider>().enabled = false;
        // Integer Random.Range(-1,1) returns only -1 or 0.
        Vector3 dir = new Vector3(Random.Range(-1,1),0,Random.Range(-1,1)).normalized;
        dir.y = 5;
        dir = dir.normalized;
        Invoke("Delete",0f);
    }
    public void Delete()
    {
        gameObject.SetActive(false);
    }
}
