/*
 * Tests whether objects entering or leaving this trigger are tagged Player; each instance carries
 * a textBoxNum set in the Inspector.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;

public class TextBoxControll : MonoBehaviour
{
    [SerializeField] int textBoxNum = default;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
        }
    }
}
