/*
 * Holds the mochi heart inside a ring of four pipes. IntoPipe triggers call InPipe, which records
 * the pipe index, turns the camera parent to index × 90 degrees, raises the pipe camera, and turns
 * off ccm and fallEf. While inside, Update moves the heart to the neighbouring pipe on horizontal
 * input, wrapping 0..3, at most once per second. Jump exits with an upward velocity of 35 and
 * restores control.
 */
using Cinemachine;
using CriWare;
using DG.Tweening;
using UnityEngine;

public class PipeMaster : MonoBehaviour
{
    [SerializeField]
    private CinemachineVirtualCamera pipeCamera;
    [SerializeField]
    private GameObject pipeCameraParent;
    /// <summary>
    /// Current pipe index, from 0 to 3, shared with the pipePoint entries and the camera angle.
    /// </summary>
    public int nowNum;
    [SerializeField]
    private CharaCont_Manager ccm;
    [SerializeField]
    private GameObject mochiHeart;
    [SerializeField]
    private GameObject fallEf;

    private bool inpipe;

    [SerializeField]
    GameObject[] pipePoint;
    Vector3 pPos;
    /// <summary>
    /// Counts down every frame, even outside a pipe, so the first move after entering can happen at
    /// once.
    /// </summary>
    float wait;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        wait -= Time.deltaTime;
        if(inpipe)
        {
            if(Input.GetButtonDown("Jump") || Input.GetKeyDown(KeyCode.Space))
            {
                // Exiting gives the heart upward velocity, lowers the pipe camera and returns
                // control to ccm.
                mochiHeart.GetComponent<Rigidbody>().velocity = Vector3.up * 35;
                pipeCamera.Priority = 0;
                ccm.enabled = true;
                PipeSE(20);
                inpipe = false;
                return;
            }

            float LR = (Input.GetAxis("Horizontal") != Mathf.NaN) ? Input.GetAxis("Horizontal") : 0;
            if(LR != 0 && wait <= 0)
            {
                if(LR < 0)
                {
                    // Left input steps to the next index and turns the camera +90 degrees; for
                    // example, nowNum 3 wraps to 0.
                    nowNum = (nowNum + 1 < 4) ? nowNum + 1 : 0;
                    PipeMove(1,pipePoint[nowNum]);
                }
                else if(LR > 0)
                {
                    // Right input steps back and turns the camera −90 degrees; for example, nowNum
                    // 0 wraps to 3.
                    nowNum = (nowNum - 1 > -1) ? nowNum - 1 : 3;
                    PipeMove(-1,pipePoint[nowNum]);
                }

                wait = 1;
            }
        }
    }

    public void InPipe(int pipeNum,Vector3 playerPos)
    {
        // Ignored while already inside, so touching another pipe trigger does not reset the state.
        if(!inpipe)
        {
            nowNum = pipeNum;
            pPos = playerPos;
            // For example, pipe 2 turns the camera parent to 180 degrees.
            pipeCameraParent.transform.localEulerAngles = Vector3.up * pipeNum * 90;
            pipeCamera.Priority = 500;
            ccm.enabled = false;
            fallEf.SetActive(false);
            inpipe = true;
            mochiHeart.transform.position = pPos;
        }
    }

    public void PipeMove(int dir,GameObject point)
    {
        // Keeps the heart's current height; the heart jumps to the new point at once while the
        // camera turns over 0.75 seconds.
        Vector3 pos = point.transform.position;
        pos.y = mochiHeart.transform.position.y;
        pPos = pos;
        pipeCameraParent.transform.DOLocalRotate(pipeCameraParent.transform.localEulerAngles + Vector3.up * dir * 90,0.75f,RotateMode.FastBeyond360);
        mochiHeart.transform.position = pPos;
    }

    private void PipeSE(int cueNum)
    {
        mochiHeart.GetComponent<CriAtomSource>().cueSheet = "MATEL_SFX";
        mochiHeart.GetComponent<CriAtomSource>().Play(cueNum);
    }
}
