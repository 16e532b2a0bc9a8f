/*
 * Holds the form flags that other components read (metal, pet, ice, bolt) and drives the default
 * pet form. While pet is true, arrow keys move it 5 units per second on its local axes, Space
 * jumps, and a fall below y −2 returns it to (13, 1, 0). Standing in a water trigger slows that
 * movement.
 */
using UnityEngine;

public class petCtrl : MonoBehaviour
{
    // メタル化メモ
    public bool bolt;
    public bool metal;
    public bool pet;
    public bool ice;

    Rigidbody rb;

    public Material[] _material;


    // Start is called before the first frame update
    void Start()
    {
        // Sets the starting form: pet on, metal and ice off. bolt keeps its inspector value.
        metal = false;
        pet = true;
        ice = false;
        rb = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        if(pet == true)
        {
            if (Input.GetKey(KeyCode.UpArrow))
            {
                // Uses the same axis mapping as the ice and metal forms: Up +X, Down −X, Right −Z,
                // Left +Z.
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

            // ジャンプの挙動設定
            if (Input.GetKeyDown(KeyCode.Space))
            {
                // An impulse of 20 at once, so the jump height depends on the mass. Nothing
                // checks for the ground, so it can be repeated in mid-air.
                rb.AddForce(new Vector3(0, 20, 0), ForceMode.Impulse);
            }

            //奈落に落ちた時の処理
            if(this.gameObject.transform.position.y < -2)
            {
                this.gameObject.transform.position = new Vector3(13,1,0);
            }
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if(other.CompareTag("water") && pet == true)
        {
                    
            if(Input.GetKey(KeyCode.UpArrow))
            {
                // Pushes back 2 units per second against each held key, so in water the pet form
                // nets 5 − 2 = 3 units per second.
                this.transform.Translate(-2.0f * Time.deltaTime, 0, 0);
            }

            if(Input.GetKey(KeyCode.DownArrow))
            {
                this.transform.Translate(2.0f * Time.deltaTime, 0, 0);
            }

            if(Input.GetKey(KeyCode.RightArrow))
            {
                this.transform.Translate(0, 0, 2.0f * Time.deltaTime);
            }

            if(Input.GetKey(KeyCode.LeftArrow))
            {
                this.transform.Translate(0, 0, -2.0f * Time.deltaTime);
            }
        }

    }
}
