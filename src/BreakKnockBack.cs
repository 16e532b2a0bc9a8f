/*
 * Applies a timed knockback to a character by overwriting the chosen axes of the manager's
 * MoveDirection. After half a second it resets the whole vector to zero, including axes it never
 * set. KnockBack is an iterator, so it only runs when started as a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CriWare;

public class BreakKnockBack : MonoBehaviour
{
    CharaCont_Manager charaMan;
    // Start is called before the first frame update
    void Start()
    {
        charaMan = GetComponent<CharaCont_Manager>();
    }

    public IEnumerator KnockBack(bool xValue, float kBVX, bool yValue, float kBVY, bool zValue, float kBVZ)
    {
        if (xValue)
        {
            charaMan.MoveDirection.x = kBVX;
        }

        if (yValue)
        {
            charaMan.MoveDirection.y = kBVY;
        }

        if (zValue)
        {
            charaMan.MoveDirection.z = kBVZ;
        }

        yield return new WaitForSeconds(0.5f);

        charaMan.MoveDirection = new Vector3();
    }
}
