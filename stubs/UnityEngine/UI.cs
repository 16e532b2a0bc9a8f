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
            foreach (var l in m_Listeners.ToArray()) l();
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
    public class NavMeshAgent : Behaviour
    {
    }
}
