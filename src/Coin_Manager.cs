using UnityEngine;
using Cinemachine;

public class Coin_Manager : MonoBehaviour
{
    [Header("回転させる方向と速度")]
    public Vector3 Rotate;

    // Start is called before the first frame update
    void Start()
    {
    }

    /// <summary>
    /// Rotating in FixedUpdate makes the spin rate follow the physics step, not the frame rate.
    /// </summary>
    void FixedUpdate()
    {
        this.transform.Rotate(Rotate);
    }

}
