using Cinemachine;
using UnityEngine;
using static PlayerRig;

/// <summary>
/// The camera helpers around one target, "Target": two orbiting and zooming cameras
/// (Camera_Manager, Camera_Manager1), one at a fixed offset (CameraController), and beside an obstacle
/// wall on the ground layer, above a floor tagged "Ground", a FreeLook that the brain orbits on Mouse X
/// and that pulls in its own view (Cinemachine_Manager), and a probe that snaps above the target (Sub_Cinemachine_Manager).
/// </summary>
public static class CamerasScene
{
    public const string Name = "Cameras";
    public static readonly Vector3 OverLook = new Vector3(0, 4, -2);

    public static void Build()
    {
        var target = Obj("Target", null, new Vector3(0, 1, 0));
        GameObject Camera(string name, Vector3 position)
        {
            var go = Obj(name, null, position);
            go.AddComponent<Camera>();
            return go;
        }
        Add<Camera_Manager>(Camera("Camera_Manager", new Vector3(0, 3, -6)), ("targetObj", target), ("MouseSensitivity", 1f),
            ("ZoomAmount", 10f), ("MinZoom", 20f), ("MaxZoom", 80f));
        Add<Camera_Manager1>(Camera("Camera_Manager1", new Vector3(0, 3, -6)), ("targetObj", target), ("MouseSensitivity", 1f),
            ("ZoomAmount", 10f), ("MinZoom", 20f), ("MaxZoom", 80f));
        Add<CameraController>(Camera("CameraController", default), ("targetObj", target), ("x", 16.3f), ("y", 12.6f), ("z", 12.6f));

        Ground("Wall", new Vector3(10, 2, 0), new Vector3(1, 4, 4));
        Obj("Main Camera").AddComponent<CinemachineBrain>();
        var freeLook = Obj("CM FreeLook", null, new Vector3(9, 2, 0)).AddComponent<CinemachineFreeLook>();
        freeLook.Follow = freeLook.LookAt = Obj("FreeLookTarget", null, new Vector3(9, -0.5f, 3)).transform;
        freeLook.m_Lens.FieldOfView = 60f;
        Add<Cinemachine_Manager>(freeLook.gameObject, ("PlayerCamera", Obj("PlayerCamera")), ("PlayerPosition", target.transform),
            ("ObstacleLlayermask", (LayerMask)(1 << GroundLayer)), ("Cameraradius", 1f), ("OverLook", OverLook), ("_cinemachineFreeLook", freeLook));
        Box("Floor", new Vector3(0, -0.5f, 0), new Vector3(40, 1, 40)).tag = "Ground";
        var sub = Obj("SubCamera", null, new Vector3(12, 2, 0));
        sub.AddComponent<Rigidbody>().isKinematic = true;
        sub.AddComponent<SphereCollider>().isTrigger = true;
        Add<Sub_Cinemachine_Manager>(sub, ("MainCamera", sub), ("PlayerPosition", target.transform),
            ("ObstacleLlayermask", (LayerMask)(1 << GroundLayer)), ("Cameraradius", 1f), ("OverLook", OverLook));
    }
}
