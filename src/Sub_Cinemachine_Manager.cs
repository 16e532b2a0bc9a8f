/*
 * Declares a PropertyAttribute that holds a list of names, and a component that keeps a
 * camera-side object out of obstacles. Each Update tests a sphere of radius Cameraradius around
 * the object against ObstacleLlayermask, and a hit snaps it to the player's position plus
 * OverLook. A trigger entered by a Ground-tagged collider does the same.
 */
using Cinemachine;
using UnityEngine;
using UnityEngine.AI;

public class Material_TextName : PropertyAttribute
{
    /// <summary>
    /// Names are kept in the order given; params allows any number of them, e.g.
    /// [Material_TextName("A", "B")].
    /// </summary>
    public readonly string[] names;
    public Material_TextName(params string[] names)
    {
        this.names = names;
    }
}
    public class Sub_Cinemachine_Manager : MonoBehaviour
{
    [SerializeField] GameObject MainCamera;
    [SerializeField] Transform PlayerPosition;
    [SerializeField] LayerMask ObstacleLlayermask;
    public float Cameraradius;
    public Vector3 OverLook;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
       Physics.Linecast(PlayerPosition.position,this.transform.position, out RaycastHit hit, ObstacleLlayermask);

        if (Physics.CheckSphere(this.transform.position, Cameraradius, ObstacleLlayermask))
        {
            ChangePosY();
        }
    }

    //隣の方にカメラが移動するとこ
    public void ChangePosY()
    {
        // Replaces the position outright, with no smoothing. A player at (0, 1, 0) and an OverLook
        // of (0, 3, -2) give (0, 4, -2).
        this.transform.position = PlayerPosition.position + OverLook;
    }

    /// <summary>
    /// Only colliders tagged Ground pass, because a single tag can't also be METAL, RUBBER or
    /// GLASS.
    /// </summary>
    public void OnTriggerEnter(Collider other)
    {
        //当たったオブジェクトが、地面、もしくはそれぞれのマテリアルでなかったら
        if (other.CompareTag("Ground") && !other.CompareTag("METAL") && !other.CompareTag("RUBBER") && !other.CompareTag("GLASS"))
        {
            ChangePosY();
        }
    }
}
