/*
 * Shows the clear panel when an object tagged Player enters this object's trigger.
 */
using UnityEngine;

public class Clear_Manager : MonoBehaviour
{
    [SerializeField]
    private GameObject ClearPanel;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            ClearPanel.SetActive(true);
        }
    }
}
