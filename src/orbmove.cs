/*
 * Cycles this orb through three materials and matching tags on each Player collision. While this
 * orb is tagged mat3, anotherorb is tagged mat2 and the target's y is at most 110, the target
 * rises at 1 unit per second.
 */
using UnityEngine;

public class orbmove : MonoBehaviour
{
    public Material mat1;
    public Material mat2;
    public Material mat3;
    /// <summary>
    /// Counts Player hits from 0 to 2; the third hit wraps it back to 0.
    /// </summary>
    private int i = 0;
    public GameObject anotherorb;
    public GameObject target;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            i++;
            // The i == 3 case is checked first and resets i to 0, so the checks below do not fire
            // on the same hit. Hits go mat1, mat2, mat3, then back to mat1.
            if(i == 3)
            {
                gameObject.GetComponent<Renderer>().material = mat3;
                gameObject.tag = "mat3";
                i = 0;
            }

            if(i == 1)
            {
                gameObject.GetComponent<Renderer>().material = mat1;
                gameObject.tag = "mat1";
            }

            if(i == 2)
            {
                gameObject.GetComponent<Renderer>().material = mat2;
                gameObject.tag = "mat2";
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        Transform upPos = target.transform;

        // Both orbs are read every frame, so the lift stops as soon as either tag changes or the
        // target passes y 110.
        if(gameObject.tag == "mat3" && anotherorb.tag == "mat2" && upPos.position.y <= 110)
        {
            upPos.position += new Vector3(0, 1, 0) * Time.deltaTime;
        }    
    }
}
