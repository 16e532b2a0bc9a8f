// Stand-in for Cinemachine: virtual cameras with Priority, FreeLook cameras whose axes read their input axis and orbit their target, and a brain that gives its camera the pose of the live camera each LateUpdate.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Cinemachine
{
    public struct AxisState
    {
        public float Value;
        public float m_MaxSpeed;
        public string m_InputAxisName;
    }

    public abstract class CinemachineVirtualCameraBase : MonoBehaviour
    {
        internal static readonly List<CinemachineVirtualCameraBase> s_All = new List<CinemachineVirtualCameraBase>();

        public int Priority = 10;
        public Transform Follow { get; set; }
        public Transform LookAt { get; set; }

        void OnEnable() => s_All.Add(this);
        void OnDisable() => s_All.Remove(this);

        // Every enabled camera follows its target each frame; only the live one reads its input.
        internal virtual void UpdatePose(float deltaTime, bool live)
        {
            if (LookAt != null) transform.rotation = Quaternion.LookRotation(LookAt.position - transform.position);
        }
    }

    public class CinemachineVirtualCamera : CinemachineVirtualCameraBase
    {
    }

    public struct LensSettings
    {
        public float FieldOfView;
    }

    public class CinemachineFreeLook : CinemachineVirtualCameraBase
    {
        // Height and radius of the bottom, middle and top orbits.
        static readonly Vector3[] s_Orbits = { new Vector3(0.4f, 1.3f, 0), new Vector3(2.5f, 3f, 0), new Vector3(4.5f, 1.75f, 0) };

        public AxisState m_XAxis = new AxisState { m_MaxSpeed = 300f, m_InputAxisName = "Mouse X" };
        public AxisState m_YAxis = new AxisState { Value = 0.5f, m_MaxSpeed = 2f, m_InputAxisName = "Mouse Y" };
        public LensSettings m_Lens = new LensSettings { FieldOfView = 40f };

        internal override void UpdatePose(float deltaTime, bool live)
        {
            if (live && !string.IsNullOrEmpty(m_XAxis.m_InputAxisName))
                m_XAxis.Value += Input.GetAxis(m_XAxis.m_InputAxisName) * m_XAxis.m_MaxSpeed * deltaTime;
            if (live && !string.IsNullOrEmpty(m_YAxis.m_InputAxisName))
                m_YAxis.Value -= Input.GetAxis(m_YAxis.m_InputAxisName) * m_YAxis.m_MaxSpeed * deltaTime;
            m_XAxis.Value = (m_XAxis.Value + 540f) % 360f - 180f;
            m_YAxis.Value = Mathf.Clamp01(m_YAxis.Value);
            if (Follow == null) return;
            float y = m_YAxis.Value;
            var orbit = y < 0.5f ? Vector3.Lerp(s_Orbits[0], s_Orbits[1], y * 2f) : Vector3.Lerp(s_Orbits[1], s_Orbits[2], y * 2f - 1f);
            transform.position = Follow.position + Quaternion.Euler(0, m_XAxis.Value, 0) * new Vector3(0, orbit.x, -orbit.y);
            var target = LookAt != null ? LookAt : Follow;
            transform.rotation = Quaternion.LookRotation(target.position - transform.position);
        }
    }

    public class CinemachineSmoothPath : MonoBehaviour
    {
        [Serializable]
        public struct Waypoint
        {
            public Vector3 position;
        }

        public Waypoint[] m_Waypoints = new Waypoint[0];

        // The point at a distance along the straight segments between the waypoints, clamped to the ends.
        internal Vector3 At(ref float distance)
        {
            if (m_Waypoints.Length == 0) return transform.position;
            float left = distance = Math.Max(0f, distance);
            for (int i = 1; i < m_Waypoints.Length; i++)
            {
                Vector3 a = m_Waypoints[i - 1].position, b = m_Waypoints[i].position;
                float seg = Vector3.Distance(a, b);
                if (left <= seg) return transform.TransformPoint(Vector3.Lerp(a, b, seg > 0 ? left / seg : 1f));
                left -= seg;
            }
            distance -= left;
            return transform.TransformPoint(m_Waypoints[m_Waypoints.Length - 1].position);
        }
    }

    // Moves along its path by m_Speed units a second; m_Position is the distance along the path.
    public class CinemachineDollyCart : MonoBehaviour
    {
        public CinemachineSmoothPath m_Path;
        public float m_Speed;
        public float m_Position;

        void Update()
        {
            if (m_Path == null) return;
            m_Position += m_Speed * Time.deltaTime;
            transform.position = m_Path.At(ref m_Position);
        }
    }

    // The blend settings asset a brain uses; blends are cut in the stand-in.
    public class CinemachineBlenderSettings : ScriptableObject
    {
    }

    public class CinemachineBrain : MonoBehaviour
    {
        public CinemachineBlenderSettings m_CustomBlends;

        // The live camera: the active one of highest priority, the latest enabled on a tie.
        public CinemachineVirtualCameraBase ActiveVirtualCamera
        {
            get
            {
                CinemachineVirtualCameraBase live = null;
                foreach (var cam in CinemachineVirtualCameraBase.s_All)
                    if (cam && cam.isActiveAndEnabled && (live == null || cam.Priority >= live.Priority)) live = cam;
                return live;
            }
        }

        void LateUpdate()
        {
            var live = ActiveVirtualCamera;
            if (live == null) return;
            foreach (var cam in CinemachineVirtualCameraBase.s_All.ToArray())
                if (cam.isActiveAndEnabled) cam.UpdatePose(Time.deltaTime, cam == live);
            transform.position = live.transform.position;
            transform.rotation = live.transform.rotation;
        }
    }
}
