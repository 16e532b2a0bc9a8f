using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Finds the first key pressed this frame but does nothing with it.
/// </summary>
public class Debug_Button : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.anyKeyDown)
        {
            // キーコードの総数分ループ
            foreach (KeyCode code in System.Enum.GetValues(typeof(KeyCode)))
            {
                if (Input.GetKeyDown(code))
                {
                    break;
                }
            }
        }
    }
}
