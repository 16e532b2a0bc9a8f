using UnityEngine;

public class AnimationCtrl : MonoBehaviour
{
    public Animator animator;
    public string hipdropstr = "hipdrop";
    Rigidbody rb;

    // Start is called before the first frame update
    void Start()
    {
        // The Animator assigned in the Inspector is replaced by the one on this object.
        animator = GetComponent<Animator>();
        rb = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        //もし左Shift（ヒップドロップのキー）を押したら
        if (Input.GetKey(KeyCode.LeftShift))
        {
            //ヒップドロップのモーションを発火
            animator.SetBool(hipdropstr, true);
        }
        else
        {
            //ヒップドロップモーションを発火させない
            animator.SetBool(hipdropstr, false);
        }


    }

    void frozen()
    {
        // This only pushes upward when the object is tagged RUBBER. The force of 200 is applied as
        // a single force call.
        if(tag=="RUBBER")
        {
            rb.AddForce(new Vector3(0, 200, 0));
        }
    }
}
