using UnityEngine;

public class Swich : MonoBehaviour
{
    public GameObject Obj;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Any collision at all activates Obj. The colliding object is not checked.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        Obj.SetActive(true);
    }
}
