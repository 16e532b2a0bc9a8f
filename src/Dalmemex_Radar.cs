using UnityEngine;

public class Dalmemex_Radar : MonoBehaviour
{
    LifeResource lifeS;
    bool once = true;

    Animator anim;

    // Start is called before the first frame update
    void Start()
    {
        lifeS = GetComponent<LifeResource>();
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // once makes the launch trigger fire a single time, even though responce can stay set.
        if (lifeS.responce && once)
        {
            once = false;
            anim.SetTrigger("Launch");
        }
    }
}
