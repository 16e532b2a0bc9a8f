/*
 * Orbits this object around a fixed point and axis at 360/period degrees per second, so a period
 * of 2 gives 180.
 */
using UnityEngine;

public class RotateGImikku : MonoBehaviour
{
    [SerializeField] private Vector3 center = Vector3.zero;
    [SerializeField] private Vector3 axis = Vector3.up;
    [SerializeField] private float period = 2.0f;

    private void Update()
    {
        transform.RotateAround(center, axis, 360 / period * Time.deltaTime);
    }
}
