/*
 * Raises the gate once every listed Neji reports attacked. From then on, whenever the player is
 * within 4 units of pos horizontally, it warps the player to target and turns on the FallBack.
 * Start hands the same target to the FallBack, so falls also return the player there.
 */
using UnityEngine;
using DG.Tweening;
using CriWare;

public class waNeji : MonoBehaviour
{
    [SerializeField] private Neji[] neji;
    private bool all;
    [SerializeField] private GameObject gate;
    [SerializeField] GameObject player;
    [SerializeField] private Vector3 pos;
    [SerializeField] Vector3 target;
    [SerializeField] private FallBack fb;
    [Header("WarpAtomSource")]
    [SerializeField] private CriAtomSource cas;
    [SerializeField] private bool warpBool;


    // Start is called before the first frame update
    void Start()
    {
        fb.target = target;
    }

    // Update is called once per frame
    void Update()
    {
        if(!all)
        {
            all = true;
            // all is recomputed each frame until it becomes true; it then stays true and the warp
            // check runs instead.
            foreach (Neji n in neji) { all = all && n.attacked; }
            if (all) { gate.transform.DOLocalMoveY(3,0.3f);}
        }
        else
        {
            Vector3 playerPos = player.transform.position;
            playerPos.y = 0;
            // Zeroing both y values makes this a horizontal distance. For example, a player at
            // (3,10,0) and pos at (0,0,0) are 3 apart, so the player warps.
            pos.y = 0;
            if (Vector3.Distance(playerPos, pos) <= 4)
            {
                // warpBool is set only inside WarpSE after a cue plays, so the warp sound plays
                // once, and only when a source was assigned.
                if (!warpBool)
                {
                    WarpSE(15);
                }
                player.GetComponent<CharaCont_Manager>().enabled = false;
                player.transform.position = target;
                player.GetComponent<CharaCont_Manager>().enabled = true;
                fb.on = true;
            }
        }
    }
    private void WarpSE(int cueNum)
    {
        if (cas)
        {
            cas = GetComponent<CriAtomSource>();
            cas.cueSheet = "MATEL_SFX";
            cas.Play(cueNum);
            warpBool = true;
        }
    }
}
