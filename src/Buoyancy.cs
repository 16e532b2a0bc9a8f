/*
 * Treats this trigger volume as water. ICE or RUBBER tagged rigidbodies inside it are pushed
 * upward and have their vertical speed clamped. The object whose name matches playerCamera
 * switches waterImage on while it stays inside and off when it leaves. heightY, the surface level
 * used for the push, is recomputed every frame from position plus Y scale.
 */
using UnityEngine;
//浮遊判定のスクリプト

public class Buoyancy : MonoBehaviour
{
    public GameObject waterImage;

    private float heightY;

	// Use this for initialization
	void Start () 
	{
        //オブジェクトの高さを取得
        heightY = transform.position.y + transform.localScale.y;
    }
	
	// Update is called once per frame
	void Update () 
	{
        heightY = transform.position.y + transform.localScale.y;
        //トリガーの範囲を修正
        GetComponent<BoxCollider>().center = new Vector3(0, -1/transform.localScale.y, 0);
    }

    public GameObject playerCamera;

    void OnTriggerStay(Collider other)
    {
        if(other.gameObject.tag == "ICE" || (other.gameObject.tag == "RUBBER"))
        {
            Debug.Log(heightY - other.gameObject.transform.position.y);
            // Below heightY the ratio is 1, so the push is 13 times the body's mass, independent
            // of depth.
            other.gameObject.GetComponent<Rigidbody>().AddForce(
                Vector3.up * 13f 
                * (Mathf.Max((heightY - other.gameObject.transform.position.y), 0) / Mathf.Max((heightY - other.gameObject.transform.position.y), 0))
                * other.gameObject.GetComponent<Rigidbody>().mass);
            Vector3 limitSpeed = other.gameObject.GetComponent<Rigidbody>().velocity;
            // Vertical speed is clamped to between -1 and 6. For example, a fall at -4 becomes -1
            // and a rise at 8 becomes 6.
            limitSpeed.y = Mathf.Max(Mathf.Min(limitSpeed.y,6.0f),-1.0f);
            other.gameObject.GetComponent<Rigidbody>().velocity = limitSpeed;

            // Returning here keeps tagged floating objects out of the camera-name check below.
            return;
        }

        //水に浸かるオブジェクトとPlayerCameraが接触したら
        if (other.gameObject.name == playerCamera.name)
        {
            // The camera is matched by name, so any object with that name also turns the overlay
            // on.
            waterImage.SetActive(true);
        }
    }

    //水に浸かる対象が水の範囲内から出た際に行う処理
    void OnTriggerExit(Collider other)
    {
        //上と同じ処理
        if (other.gameObject.name == playerCamera.name)
        {
            waterImage.SetActive(false);
        }
    }
}
