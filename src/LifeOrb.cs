/*
 * A spawned orb waits wait seconds, then becomes a trigger and flies toward the object named
 * Matel. Within dist of it, the orb plays a sound, heals the player by getPoint through
 * PlayerHP_Manager and destroys itself. LifeOrbGenerator sets getPoint when it spawns the orb.
 */
using UnityEngine;

public class LifeOrb : MonoBehaviour
{
    [SerializeField]
    private float wait;

    [SerializeField]
    private float addedSpeed;

    [SerializeField]
    private float maxSpeed;

    [SerializeField]
    private float dist;


    private float nowAddedSpeed;
    public int getPoint;
    private bool start;



    public GameObject target;
    Rigidbody rb;
    Collider col;
    CriWare.CriAtomSource audio;
    // Start is called before the first frame update
    void Start()
    {
        nowAddedSpeed = 0;
        this.target = GameObject.Find("Matel");
        rb = GetComponent<Rigidbody>();
        col = GetComponent<SphereCollider>();
        audio = target.GetComponent<CriWare.CriAtomSource>();
    }

    // Update is called once per frame
    void Update()
    {
        // The collider is switched on once the orb stops rising, at the top of its launch arc.
        if (GetComponent<Rigidbody>().velocity.y <= 0) {
            col.enabled = true;
        }

        this.wait -= 1 * Time.deltaTime;
        if (this.wait <= 0) {
            if (!this.start)
            {
                col.isTrigger = true;
                col.enabled = true;
                this.start = true;
            }
            Vector3 dir = -(this.transform.position - this.target.transform.position).normalized;
            // Speed grows by addedSpeed every frame up to maxSpeed, so the ramp depends on frame
            // rate.
            nowAddedSpeed = Mathf.Min(maxSpeed, nowAddedSpeed + addedSpeed);
            // Distance is clamped to 0.1 to 1, so the orb slows only within one unit: at 0.5 units
            // and nowAddedSpeed 10, velocity is 5.
            rb.velocity = dir * Mathf.Min(Mathf.Max(Vector3.Distance(this.transform.position, this.target.transform.position), 0.1f),1)* nowAddedSpeed;
            if (Vector3.Distance(this.target.transform.position, this.transform.position) < dist) {
                this.Touch();  
            }
        }
    }

    private void Touch() {

        audio.cueSheet = "MATEL_SFX";
        audio = target.GetComponent<CriWare.CriAtomSource>();
        // Plays cue id 3 from the MATEL_SFX cue sheet on the target's CriAtomSource.
        audio.Play(3);
        FindObjectOfType<PlayerHP_Manager>().Item_HealHP(getPoint);
        Destroy(this.gameObject);
    }
}
