/*
 * Empty component that does nothing in Start or Update.
 */
using UnityEngine;

public class Ami : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {

    }

}
