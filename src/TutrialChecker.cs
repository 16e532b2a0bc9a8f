using UnityEngine;

/// <summary>
/// Reports whether any of its tutorial UIs is currently active.
/// </summary>
public class TutrialChecker : MonoBehaviour
{
    [SerializeField] private GameObject[] UIs;
    [HideInInspector] public bool be;

    // Update is called once per frame
    void Update()
    {
        // Recomputed from scratch each frame, so be is false with an empty list.
        be = false;
        for(int i = 0; i < UIs.Length; i++) { be = be || UIs[i].activeSelf; }
    }
}
