// Stand-in for UnityEngine.UI, UnityEngine.Events, UnityEngine.SceneManagement and UnityEngine.AI: data-holding UI components, events with listeners, and scene loading through the host's registered builders.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        List<UnityAction> m_Listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => m_Listeners.Add(call);
        public void Invoke()
        {
            // A listener whose target Unity object was destroyed is skipped, as Unity does.
            foreach (var l in m_Listeners.ToArray())
                if (!(l.Target is Object target) || target != null) l();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Image : Graphic
    {
        public float fillAmount { get; set; } = 1f;
        public Sprite sprite { get; set; }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Selectable : Behaviour
    {
        internal static Selectable s_Selected;

        public void Select() => s_Selected = this;
    }

    public class Slider : Selectable
    {
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        float m_Value;
        public float value { get => m_Value; set => m_Value = Mathf.Clamp(value, minValue, maxValue); }
    }

    public class Dropdown : Selectable
    {
        int m_Value;
        public int value { get => m_Value; set { if (m_Value == value) return; m_Value = value; onValueChanged.Invoke(); } }

        // What the scene wires to a change of the selection.
        public Events.UnityEvent onValueChanged { get; } = new Events.UnityEvent();
    }

    public class Button : Selectable
    {
        public Events.UnityEvent onClick { get; set; } = new Events.UnityEvent();
    }
}

namespace UnityEngine.UIElements
{
    // The namespace is imported by a script that uses nothing from it.
    public class VisualElement
    {
    }
}

namespace UnityEngine.Rendering
{
    // The namespace is imported by a script that uses nothing from it.
    public enum ShadowCastingMode { Off, On }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = World.ActiveScene };
        public static void LoadScene(string sceneName) => World.RequestLoad(sceneName);
    }
}

namespace UnityEngine.AI
{
    // A plain stand-in: the agent moves straight toward its destination at its speed, keeping its height
    // and facing where it goes;
    // paths are straight, and the walkable surface is the top of the solid colliders.
    public class NavMeshAgent : Behaviour
    {
        Vector3 m_Destination;
        bool m_HasPath;

        public float speed { get; set; } = 3.5f;
        public bool isStopped { get; set; }
        public bool autoBraking { get; set; } = true;
        public bool pathPending => false;
        public bool isOnNavMesh => true;
        public Vector3 destination { get => m_Destination; set => SetDestination(value); }
        public float remainingDistance => m_HasPath ? Vector3.Distance(new Vector3(transform.position.x, 0, transform.position.z), new Vector3(m_Destination.x, 0, m_Destination.z)) : 0f;

        public bool SetDestination(Vector3 target)
        {
            m_Destination = target;
            m_HasPath = true;
            return true;
        }

        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            path.corners = new[] { transform.position, targetPosition };
            return true;
        }

        internal static void StepAll(float dt)
        {
            foreach (var o in World.AllObjects())
            {
                if (!(o is NavMeshAgent agent) || !agent.enabled || agent.isStopped || !agent.m_HasPath) continue;
                var to = agent.m_Destination - agent.transform.position;
                to.y = 0f;
                float step = agent.speed * dt;
                agent.transform.position += to.magnitude <= step ? to : to.normalized * step;
                if (to.sqrMagnitude > 1e-6f) agent.transform.rotation = Quaternion.LookRotation(to);
            }
        }
    }

    public sealed class NavMeshPath
    {
        public Vector3[] corners { get; internal set; } = new Vector3[0];
    }

    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
    }

    public static class NavMesh
    {
        // The walkable surface is every solid top face: the point is dropped onto the surface under it.
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = Physics.Surface(sourcePosition, maxDistance) };
            return !float.IsInfinity(hit.position.x);
        }
    }
}
