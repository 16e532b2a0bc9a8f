using DG.Tweening;
using UnityEngine;

/// <summary>
/// Pulses the heart's scale between its start size and scale forever.
/// </summary>
public class BossHeartMove : MonoBehaviour
{
    [SerializeField]
    private float scale;
    // Start is called before the first frame update
    void Start()
    {
        transform.DOScale(Vector3.one * scale,0.5f)
        .SetEase(Ease.OutBounce)
        .SetLoops(-1,LoopType.Yoyo);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
