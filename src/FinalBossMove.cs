using DG.Tweening;
using UnityEngine;

public class FinalBossMove : MonoBehaviour
{
    float time = 15f;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Restarts the rotation tween; any running tween on this transform is killed first so two
    /// never stack.
    /// </summary>
    public void MoveStart(float duration, Vector3 addRot,Ease ease , int loop)
    {
        transform.DOPause();
        transform.DOKill(false);
        // FastBeyond360 lets addRot go past a full turn, so 360 on Y gives one full spin per loop;
        // loop -1 repeats forever.
        transform.DOLocalRotate(transform.localEulerAngles + addRot,duration ,RotateMode.FastBeyond360)
        .SetEase(ease)
        .OnStepComplete(() => 
        {
            Debug.Log("AAA");
        })
        .SetLoops(loop,LoopType.Restart);
    }
}
