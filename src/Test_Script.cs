using UnityEngine;
/// <summary>
/// Logs x every frame.
/// </summary>
public class Test_Script : MonoBehaviour
{
    // Start is called before the first frame update
    private int x = 1;
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        Debug.Log(x);
    }
}
