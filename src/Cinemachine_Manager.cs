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
    float fieldOfView;

    // Start is called before the first frame update
    void Start()
    {
        fieldOfView = _cinemachineFreeLook.m_Lens.FieldOfView;
    }

    // Update is called once per frame
    void Update()
    {
        RaycastHit hit = new RaycastHit();
        Physics.Linecast(PlayerPosition.position, transform.position,out hit, ObstacleLlayermask);

        // Only the sphere test drives zooming; the linecast result is not read. Clear of the
        // obstacle, the view goes back to the field of view it started with.
        if (Physics.CheckSphere(transform.position, Cameraradius, ObstacleLlayermask))
        {
            Zoom();
        }
        else
        {
            _cinemachineFreeLook.m_Lens.FieldOfView = fieldOfView;
        }
        
        Debug.DrawLine(PlayerPosition.position, transform.position, Color.black);
    }
    public void Zoom()
    {
        // Runs every frame while overlapping, so 60 degrees reaches the 5 floor in six frames;
        // Update widens the view again once the camera is clear.
        _cinemachineFreeLook.m_Lens.FieldOfView -= 10f;
        PlayerCamera.transform.position = PlayerPosition.transform.position + OverLook;

        if (_cinemachineFreeLook.m_Lens.FieldOfView <= 5)
        {
            _cinemachineFreeLook.m_Lens.FieldOfView = 5;
        }
    }
}
