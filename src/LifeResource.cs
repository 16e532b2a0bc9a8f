using UnityEngine;

public class LifeResource : MonoBehaviour
{

    public float HP;

    public float maxHP;

    public bool responce;

    public bool direct;

    private bool locked;

    // Start is called before the first frame update
    void Start()
    {
        // maxHP is taken from the HP set in the Inspector at start.
        maxHP = HP;
    }

    // Update is called once per frame
    void Update()
    {
        // direct is cleared whenever responce is false, so it only stays meaningful while a
        // response is pending.
        if (!this.responce) {
            this.direct = false; 
        }
    }

    /// <summary>
    /// Only one hit counts until Unlock is called; each counted hit removes exactly 1 HP.
    /// </summary>
    public void Attacked(bool directly) {
        if (!this.locked) {
            this.locked = true;
            this.responce = true;
            this.direct = directly;
            HP -= 1;
        }
    }

    public void Unlock() {
        this.locked = false;
    }
}
