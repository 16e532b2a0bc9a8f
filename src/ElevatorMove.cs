/*
 * Runs a lift cycle driven by nowPhase. Phase 0 waits until a PlayerMove enters the trigger; phase
 * 1 lowers the box in two steps; phase 2 pauses, raises the box back and re-enables the trigger.
 * The actioned flag makes each phase build its DOTween sequence only once. Each frame a box cast
 * from boxObj switches the descent to phase 2 if it catches the player.
 */
using UnityEngine;
using DG.Tweening;
using System.Linq;

public class ElevatorMove : MonoBehaviour
{
    [SerializeField] int nowPhase;
    [SerializeField] bool actioned;
    Sequence sequence;

    [Header("ダメージ範囲")]
    [SerializeField] GameObject boxObj;   //　BoxCastを行うコライダーのオブジェクトを返す
    [SerializeField] Vector3 halfSize;      //　BoxCastで指定するハーフサイズを返す
    [SerializeField] Vector3 direction;   //　BoxCastを行う方向を返す
    [SerializeField] float length;

    [SerializeField] LayerMask mask;       //　LayerMask

    [Header("アニメーション")]
    [SerializeField] GameObject box;
    [SerializeField] GameObject[] gears;
    Vector3 firstPos, mediumPos, underPos;

    bool first;

    // Start is called before the first frame update
    void Start()
    {
        firstPos = box.transform.localPosition;
        // The midpoint sits 0.0075 local units back from the start position; the box ends at the
        // local origin.
        mediumPos = box.transform.localPosition + Vector3.back * 0.0075f;
        underPos = Vector3.zero;

        for (int i = 0; i < gears.Length; i++)
            gears[i].transform.DOLocalRotate(Vector3.up * 360, 3, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
    }

    // Update is called once per frame
    void Update()
    {
        //序盤 降下アニメーション
        if (nowPhase == 1 && !actioned)
        {
            // Kills any running sequence so its OnComplete cannot overwrite the phase set here.
            sequence.Kill();
            sequence = DOTween.Sequence();
            actioned = true;
            sequence.Append(box.transform.DOLocalMove(mediumPos, 1.5f))
                .Append(box.transform.DOLocalMove(underPos, 1.5f))
                .AppendInterval(3)
                .OnComplete(() => { nowPhase = 2; actioned = false; });
        }
        //下で待機
        else if (nowPhase == 2 && !actioned)
        {
            sequence.Kill();
            sequence = DOTween.Sequence();
            actioned = true;
            // A relative move by zero acts as a 0.5 s pause before the 3 s rise back to firstPos.
            sequence.Append(box.transform.DOLocalMove(Vector3.zero, 0.5f).SetRelative())
                .Append(box.transform.DOLocalMove(firstPos, 3))
                .OnComplete(() => { nowPhase = 0; GetComponent<BoxCollider>().enabled = true; actioned = false; });
        }


        RaycastHit[] hits = BoxColliderGetter(halfSize, direction,length);
        string log = "昇降機判定：";
        for (int i = 0; i < hits.Length; i++)
        {
            log += hits[i].transform.gameObject.name + " /";

            // Contact during the descent jumps straight to phase 2, so the box starts rising from
            // where it is. The break stops the loop after the first player hit in a frame.
            if (hits[i].transform.gameObject.GetComponent<PlayerMove>() && nowPhase == 1)
            {
                nowPhase = 2;
                actioned = false;

                //挟まれた瞬間にアクティブのみちからさんを戻す
                if (hits[i].transform.gameObject.CompareTag("GLASS") && !hits[i].transform.gameObject.GetComponent<PlayerMove>().flag_Glass)
                {
                    hits[i].transform.gameObject.GetComponent<PlayerMove>().GlassSkill();
                }
                break;
            }
        }
    }

    /// <summary> 触れた時に反応する </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.gameObject.GetComponent<PlayerMove>() && nowPhase == 0)
        {
            actioned = false;
            nowPhase = 1;
            // The trigger stays off for the whole cycle and is re-enabled only when phase 2
            // completes, so entering again cannot restart the cycle midway.
            GetComponent<BoxCollider>().enabled = false;
        }
    }


    private void OnDrawGizmos()
    {
        if (boxObj) Gizmos.DrawWireCube(boxObj.transform.position + direction * length, halfSize);
    }

    public RaycastHit[] BoxColliderGetter(Vector3 HalfSize, Vector3 Direction, float Length)
    {
        // halfSize is halved again here, so the cast box measures halfSize in full per axis, which
        // matches the cube the gizmo draws.
        return Physics.BoxCastAll(boxObj.transform.position, HalfSize / 2, Direction, Quaternion.identity, Length, mask);
    }
}
