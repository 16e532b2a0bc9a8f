/*
 * A screw that reacts to its LifeResource being hit. Each frame it turns its outline on or off by
 * distance to the player. On the first qualifying hit it plays a cue, sets attacked and runs a
 * tween chosen by the razor, sub and warp flags. The razor, sub and warp modes need a direct hit
 * and clear responce. The default mode pops the screw loose and launches it with physics.
 * BossWallInvisible, NejiMaster and waNeji read attacked to drive their own behaviour.
 */
using UnityEngine;
using DG.Tweening;
using CriWare;

public class Neji : MonoBehaviour
{
    [SerializeField] private LifeResource lr;
    [HideInInspector] public bool attacked = false;
    [SerializeField] private Outline ol;
    private float pow = 500;
    [SerializeField] private float oldis;
    [HideInInspector] GameObject player;
    [SerializeField] bool sub;
    [SerializeField] bool warp;
    [SerializeField] bool razor;
    [HideInInspector] public Razor razorCs;

    [Header("NejiAtomSource")]
    [SerializeField] private CriAtomSource cas;

    // Start is called before the first frame update
    void Start()
    {
        // The player is looked up by name once, and Update relies on it being found.
        player = GameObject.Find("Matel");
    }

    // Update is called once per frame
    void Update()
    {
        // With razorCs set, the outline shows within 100 units until the razor is used, whatever
        // attacked is. Without it, the outline shows within 20 units and only until the screw is
        // attacked.
        if(razorCs)
        {
            if (razorCs.used) { ol.enabled = false; }
            else
            {
                oldis = Vector3.Distance(transform.position, player.transform.position);
                if (oldis <= 100) { ol.enabled = true; }
                else { ol.enabled = false; }
            }
        }
        else
        {
            oldis = Vector3.Distance(transform.position, player.transform.position);
            if(oldis <= 20 && !attacked) { ol.enabled = true; }
            else { ol.enabled = false; }
        }


        // Razor is checked first, and warp takes precedence over sub, so these flags act as a
        // priority order.
        if(razor) 
        {
            if(lr.responce && lr.direct && !attacked)
            {
                NejiAttackSE(14);
                lr.responce = false;
                attacked = true;
                transform.DOLocalMoveY(1.05f,0.05f).OnComplete(() => {  });
            }
        }
        else if(!sub && !warp)
        {
            // This default branch fires on any hit, direct or not, and leaves lr.responce set.
            if(lr.responce && !attacked) 
            {
                NejiAttackSE(9);
                attacked = true;
                transform.DOLocalMoveZ(0.014f,0.05f).OnComplete(()=> 
                {
                    transform.parent = null;
                    if (!GetComponent<Rigidbody>()) { gameObject.AddComponent<Rigidbody>(); }
                    // The integer Range(-5,5) gives values from -5 to 4. For example, (3,0,-4)
                    // normalizes to (0.6,0,-0.8); adding up gives (0.6,1,-0.8) × 500. If both
                    // values are 0, the push is straight up.
                    GetComponent<Rigidbody>().AddForce((new Vector3(Random.Range(-5, 5),0 , Random.Range(-5, 5)).normalized + Vector3.up) * pow);
                    // The torque has magnitude 5000, ten times the launch force, unless both
                    // random values are 0.
                    GetComponent<Rigidbody>().AddTorque(new Vector3(Random.Range(-5, 5), 0, Random.Range(-5, 5)).normalized * pow * 10);
                }); 
            }
        }
        else if(sub && !warp)
        {
            if(lr.responce && lr.direct && !attacked)
            {
                NejiAttackSE(14);
                lr.responce = false;
                attacked = true;
                transform.DOLocalMoveZ(-11, 0.05f).OnComplete(() => { });  
            }
        }
        else if(warp)
        {
            if (lr.responce && lr.direct && !attacked)
            {
                NejiAttackSE(14);
                lr.responce = false;
                attacked = true;
                transform.DOLocalMoveY(0.4f,0.1f).OnComplete(() => {  });
            }
        }
    }

    public void NejiAttackSE(int cueNum)
    {
        // A cue plays only if a source was assigned. It then plays through the CriAtomSource on
        // this object.
        if (cas)
        {
            cas = GetComponent<CriAtomSource>();
            cas.cueSheet = "Enemy_SFX";
            cas.Play(cueNum);
        }
    }
}
