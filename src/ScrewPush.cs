/*
 * Moves a screw between the heights of a bottom and a top marker using short linear DOTween moves,
 * and plays a CriWare cue for each move. The public state tells other scripts where the screw is:
 * 0 while moving, 1 once it is down, and 2 once it is up. In warp mode, Update lowers the screw by
 * itself when the LifeResource has both responce and direct set and the screw is not already down.
 */
using DG.Tweening;
using UnityEngine;

public class ScrewPush : MonoBehaviour
{
    float pow = 500f;
    [SerializeField] private LifeResource lr;
    [SerializeField] bool sub = false;
    [SerializeField] bool warp = false;
    [SerializeField] bool razor = false;

    [Header("NejiAtomSource")] [SerializeField]
    private CriWare.CriAtomSource cas;

    [SerializeField] GameObject bottom;
    [SerializeField] GameObject top;
    [SerializeField] bool startBottom = false;

    bool isDown = false;

    //--- State ---
    [HideInInspector] public int state = 1;

    void Start()
    {
        if (startBottom)
        {
            transform.position = bottom.transform.position;
            isDown = true;
            state = 1;
        }
    }

    void Update()
    {
        if (warp == true)
        {
            if (lr.responce == true && lr.direct == true)
            {
                if (isDown == false)
                {
                    ScrewDown();
                }
            }
        }
    }

    public void ScrewDown()
    {
        state = 0;
        NejiAttackSE(14);
        lr.responce = false;
        // isDown is set before the tween ends, so Update cannot start another ScrewDown during the
        // frames while the screw is still moving.
        isDown = true;
        transform.DOMoveY(bottom.transform.position.y, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
        {
            state = 1;
        });
    }

    public void ScrewUp()
    {
        state = 0;
        NejiAttackSE(9);
        lr.responce = false;
        transform.DOMoveY(top.transform.position.y, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
        {
            isDown = false;
            state = 2;
        });
    }

    public void NejiAttackSE(int cueNum)
    {
        if (cas)
        {
            cas = GetComponent<CriWare.CriAtomSource>();
            cas.cueSheet ="Enemy_SFX";
            cas.Play(cueNum);
        }
    }
}
