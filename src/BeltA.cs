/*
 * While a collider stays inside this trigger, its object's transform is moved by addForce units
 * per second, bypassing physics.
 */
using UnityEngine;

public class BeltA : MonoBehaviour
{
    public Vector3 addForce;

    void Start()
    {

    }

    void Update()
    {

    }

    private void OnTriggerStay(Collider other)
    {
        Debug.Log("乗ってる");
        other.gameObject.transform.position += addForce*Time.deltaTime;
    }
}
