using UnityEngine;
using DG.Tweening;

public class IcePlateDel : MonoBehaviour
{
    [SerializeField]
    private float time;

    


    private bool called;
    private float fTime;

    // Start is called before the first frame update
    void Start()
    {
        this.fTime = this.time;
    }

    // Update is called once per frame
    void Update()
    {
        this.time -= Time.deltaTime;
        // The layer switches once 10% of the lifetime has passed, e.g. time 10 switches at 9
        // remaining.
        if (this.time <= this.fTime * 0.9f) {
            this.gameObject.layer = 6;
        }
        // called keeps the shrink tween and Destroy from being queued again on later frames.
        if (this.time <= 0 && (!this.called)) {
            this.DeleteAction();
        }
    }

    public void DeleteAction() {
        this.called = true;
        // X and Y shrink to zero while Z stays 5, the depth IcePlateMake sets; Destroy uses the
        // same 5 seconds.
        this.transform.DOScale(new Vector3(0,0,5),5.0f);
        Destroy(this.gameObject, 5.0f);
    }
}
