using UnityEngine;

/// <summary>
/// On any collision this calls METALAction on Player, which has an empty body; Player needs a
/// MetalAction or this throws.
/// </summary>
public class MetalActionDebug : MonoBehaviour
{
    public GameObject Player;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnCollisionEnter(Collision collision)
    {
        //MetalActionスクリプトのメタル化処理を呼び出す
        Player.GetComponent<MetalAction>().METALAction();
    }
}
