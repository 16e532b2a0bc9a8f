/*
 * Runs one wall cycle tied to a Neji. Each time neji.attacked is set, the wall is armed for time
 * seconds and nowTime counts down every frame. The wall stays active while nowTime is at least 0;
 * when it expires, Neji's sound plays and Neji is lifted to a local y of 1.8. Once BossStan sets
 * used, the shooters switch to mats[1], the wall is hidden and Neji drops to 1.05 a single time.
 */
using CriWare;
using DG.Tweening;
using UnityEngine;

public class Razor : MonoBehaviour
{
    [SerializeField]
    private Neji neji;
    [SerializeField]
    private float time;
    public float nowTime;
    [SerializeField]
    GameObject[] shooter;
    [SerializeField]
    GameObject ps;
    [SerializeField]
    private GameObject wall;
    private bool notdo;
    public bool used;
    private bool firstUsed;

    [SerializeField]
    private Material[] mats;

    [Header("RazorAtomSource")]
    [SerializeField]
    CriAtomSource cas;

    // Start is called before the first frame update
    void Start()
    {
        // Registers this Razor with its Neji.
        neji.razorCs = this;
    }

    // Update is called once per frame
    void Update()
    {
        // Keeps counting below zero after expiry; BossStan treats only values above zero as a live
        // wall.
        nowTime -= Time.deltaTime;
        for(int i = 0;i < shooter.Length;i++)
        {
            // The shooter material is reapplied every frame from the used flag.
            shooter[i].GetComponent<Renderer>().material = (used) ? mats[1] : mats[0];
        }

        if(!used)
        {
            if(neji.attacked)
            {
                // Rearms the wall and consumes the attack flag so that one attack arms it only
                // once.
                nowTime = time;
                RazorSE(16);
                RazorSE(17);
                neji.attacked = false;
            }

            if(nowTime >= 0)
            {
                wall.SetActive(true);
            }
            else
            {
                // Only a wall that was active triggers the sound and lift, so they happen once per
                // expiry.
                if(wall.activeSelf)
                {
                    neji.NejiAttackSE(9);
                    neji.gameObject.transform.DOLocalMoveY(1.8f,0.05f)
                    .OnComplete(() => 
                    {
                    });
                }
                wall.SetActive(false);
                cas.Stop();
            }
        }
        else
        {
            // firstUsed makes the used-state changes run only once.
            if(!firstUsed)
            {
                neji.gameObject.transform.DOLocalMoveY(1.05f,0);
                wall.SetActive(false);
                cas.Stop();
                firstUsed = true;
            }
        }
    }

    public void StanEffect()
    {
        ps.GetComponent<ParticleSystem>().Play();
    }

    /// <summary>
    /// Plays from the MATEL_SFX sheet on the child named Main, and only when cas is assigned.
    /// </summary>
    public void RazorSE(int cueNum)
    {
        if(cas)
        {
            cas = transform.Find("Main").gameObject.GetComponent<CriAtomSource>();
            cas.cueSheet = "MATEL_SFX";
            cas.Play(cueNum);
        }
    }

    public void RazorActivate(Neji motoNeji)
    {

    }
}
