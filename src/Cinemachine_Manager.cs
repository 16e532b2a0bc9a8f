using UnityEngine;
using Cinemachine;

/// <summary>
/// Pulls the free-look camera in while it overlaps an obstacle on the given layers.
/// </summary>
public class Cinemachine_Manager : MonoBehaviour
{
    [SerializeField]
    private GameObject PlayerCamera;

    [SerializeField]
    private Transform PlayerPosition;

    [SerializeField]
    private LayerMask ObstacleLlayermask;

    public float Cameraradius;
    public float Distance;
    public Vector3 OverLook;
    public CinemachineFreeLook _cinemachineFreeLook;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        RaycastHit hit = new RaycastHit();
        Physics.Linecast(PlayerPosition.position, transform.position,out hit, ObstacleLlayermask);

        // Only the sphere test drives zooming; the linecast result is not read.
        if (Physics.CheckSphere(transform.position, Cameraradius, ObstacleLlayermask))
        {
            Zoom();
        }
        
        Debug.DrawLine(PlayerPosition.position, transform.position, Color.black);
    }
    public void Zoom()
    {
        // Runs every frame while overlapping, so 60 degrees reaches the 5 floor in six frames;
        // nothing here widens the view again.
        _cinemachineFreeLook.m_Lens.FieldOfView -= 10f;
        PlayerCamera.transform.position = PlayerPosition.transform.position + OverLook;

        if (_cinemachineFreeLook.m_Lens.FieldOfView <= 5)
        {
            _cinemachineFreeLook.m_Lens.FieldOfView = 5;
        }
    }
}
