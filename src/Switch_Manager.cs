using UnityEngine;

/// <summary>
/// Records whether something tagged "Switch" has entered the trigger.
/// </summary>
public class Switch_Manager : MonoBehaviour
{
    [SerializeField] GameObject Switch;
    public bool CanBreak;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnTriggerEnter(Collider other)
    {
        //もし当たったオブジェクトがSwitchタグならCanBreak=trueに
        //GimicObject_Managerにて確認
        if (other.CompareTag("Switch"))
        {
            // Stays true and is never reset here.
            CanBreak = true;
        }
    }
}
