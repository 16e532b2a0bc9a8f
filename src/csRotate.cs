using UnityEngine;

public class csRotate : MonoBehaviour
{
    public float XRotateSpeed;
    public float YRotateSpeed;
    public float ZRotateSpeed;

    // Update is called once per frame
    void Update()
    {
        // Speeds are degrees per frame, so the turn rate follows the frame rate.
        transform.Rotate(XRotateSpeed, YRotateSpeed, ZRotateSpeed);
    }
}
