/*
 * Handles the object's metal form, gated by the metal flag of the petCtrl on the same object.
 * Arrow keys move it at 2 units per second, a Bolt trigger sets petCtrl.bolt, a water1 trigger
 * switches off its collider, and ice-tagged triggers slow it down. Falling below y −3 turns the
 * collider back on and returns the object to (13, 1, 0).
 */
using UnityEngine;

public class metalCtrl : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        //鉄の時だけ移動できる
        if(GetComponent<petCtrl>().metal == true)
        {
            if(Input.GetKey(KeyCode.UpArrow))
            {
                this.transform.Translate(2.0f * Time.deltaTime, 0, 0);
            }
            if(Input.GetKey(KeyCode.DownArrow))
            {
                this.transform.Translate(-2.0f * Time.deltaTime, 0, 0);
            }
            if(Input.GetKey(KeyCode.RightArrow))
            {
                this.transform.Translate(0, 0, -2.0f * Time.deltaTime);
            }
            if(Input.GetKey(KeyCode.LeftArrow))
            {
                this.transform.Translate(0, 0, 2.0f * Time.deltaTime);
            }

            //奈落に落ちた時の処理
            if(this.gameObject.transform.position.y < -3)
            {
                // The collider is switched back on before the move, which undoes what the water1
                // trigger did.
                this.GetComponent<Collider>().enabled = true;
                this.gameObject.transform.position = new Vector3(13,1,0);
            }                      
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // This class only sets the bolt flag; it never clears it.
        if(other.CompareTag("Bolt") && GetComponent<petCtrl>().metal == true)
        {
            GetComponent<petCtrl>().bolt = true;
        }

        if(other.CompareTag("water1"))
        {
            if(GetComponent<petCtrl>().metal == true)
            {
                // Only the metal form loses its collider here. It stays off until the fall check
                // in Update turns it on again.
                this.GetComponent<Collider>().enabled = false;
            }

        }
    }

    /// <summary>
    /// Ice slowdown: this runs every physics step on top of the Update movement, taking 1 unit per
    /// second off it, against the input's direction.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        //氷に触れたときに動きが遅くなる処理
        if((other.CompareTag("ice1") || other.CompareTag("ice2") || other.CompareTag("ice3") || other.CompareTag("ice4") || other.CompareTag("ice5")) && GetComponent<petCtrl>().metal == true)
        {
                    
            // Worked number: Update moves 2 units per second and this takes 1 back, so on ice the
            // metal form nets 1 unit per second.
            if(Input.GetKey(KeyCode.UpArrow))
            {
                this.transform.Translate(-1.0f * Time.deltaTime, 0, 0);
            }

            if(Input.GetKey(KeyCode.DownArrow))
            {
                this.transform.Translate(1.0f * Time.deltaTime, 0, 0);
            }

            if(Input.GetKey(KeyCode.RightArrow))
            {
                this.transform.Translate(0, 0, 1.0f * Time.deltaTime);
            }

            if(Input.GetKey(KeyCode.LeftArrow))
            {
                this.transform.Translate(0, 0, -1.0f * Time.deltaTime);
            }
        }
    }
}
