/*
 * Moves the object in its ice form with the arrow keys and reveals objects when it enters
 * ice-tagged triggers. Each frame it reads the ice flag from a petCtrl on the same object and does
 * nothing while that flag is false.
 */
using UnityEngine;

public class iceCtrl : MonoBehaviour
{
    //氷が透明からオレンジ色になる関数
   
    //透明からオレンジ色になるタグの操作
    public GameObject ice1;
    public GameObject ice2;
    public GameObject ice3;
    public GameObject ice4;
    public GameObject ice5;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (GetComponent<petCtrl>().ice == true)
        {

            if (Input.GetKey(KeyCode.UpArrow))
            {
                // Local axes: Up is +X, Down is −X, Right is −Z and Left is +Z, at 5 units per
                // second. If petCtrl's own movement is also on, the two add up to 10.
                this.transform.Translate(5.0f * Time.deltaTime, 0, 0);
            }
            if(Input.GetKey(KeyCode.DownArrow))
            {
                this.transform.Translate(-5.0f * Time.deltaTime, 0, 0);
            }
            if(Input.GetKey(KeyCode.RightArrow))
            {
                this.transform.Translate(0, 0, -5.0f * Time.deltaTime);
            }
            if(Input.GetKey(KeyCode.LeftArrow))
            {
                this.transform.Translate(0, 0, 5.0f * Time.deltaTime);
            }

            //奈落に落ちた時の処理
            if(this.gameObject.transform.position.y < -2)
           {
                // Falling below y −2 puts the object back at (13, 1, 0).
                this.gameObject.transform.position = new Vector3(13, 1, 0);
           }
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        // Each trigger shows only the object paired with its tag, ice1 to ice5. Nothing in this
        // class hides them again.
        if (GetComponent<petCtrl>().ice == true)
        {
            //氷と触れた時にポスター透明から不透明にする処理
            if (other.CompareTag("ice1"))
            {
                ice1.SetActive(true);
            }
            else if (other.CompareTag("ice2"))
            {
                ice2.SetActive(true);
            }
            else if (other.CompareTag("ice3"))
            {
                ice3.SetActive(true);
            }
            else if (other.CompareTag("ice4"))
            {
                ice4.SetActive(true);
            }
            else if (other.CompareTag("ice5"))
            {
                ice5.SetActive(true);
            }
        }
    }
}
