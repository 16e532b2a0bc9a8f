// Stand-in for Unity's engine services (Time, Debug, Gizmos, Cursor, the inspector attributes) and its data-only rendering and animation components.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time;
        internal static bool s_InFixed;
        static float s_TimeScale = 1f;

        public static float timeScale { get => s_TimeScale; set => s_TimeScale = Math.Max(0f, value); }
        public static float deltaTime => s_InFixed ? World.FrameTime : World.FrameTime * s_TimeScale;
        public static float unscaledDeltaTime => World.FrameTime;
        /// <summary>
        /// The fixed step here is the frame time and cannot be set, unlike Unity, where
        /// fixedDeltaTime is a settable value of its own.
        /// </summary>
        public static float fixedDeltaTime => World.FrameTime;
        public static float time => (float)s_Time;
        public static int frameCount { get; private set; }

        internal static void BeginFrame()
        {
            frameCount++;
            s_Time += World.FrameTime * s_TimeScale;
        }

        internal static void Reset()
        {
            s_Time = 0;
            frameCount = 0;
            s_TimeScale = 1f;
        }
    }

    // Seedable: Engine.Reset seeds it, so a run is repeatable.
    public static class Random
    {
        /// <summary>
        /// Starts from seed 1, so unseeded runs repeat, unlike Unity, which seeds its generator
        /// differently at each start.
        /// </summary>
        static System.Random s_Random = new System.Random(1);

        public static void InitState(int seed) => s_Random = new System.Random(seed);
        public static int Range(int minInclusive, int maxExclusive) => maxExclusive <= minInclusive ? minInclusive : s_Random.Next(minInclusive, maxExclusive);
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)s_Random.NextDouble() * (maxInclusive - minInclusive);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogException(Exception e) => Console.Error.WriteLine(e);
        /// <summary>
        /// Draws nothing in this stub, unlike Unity, which shows the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        /// <summary>
        /// Draws nothing in this stub, unlike Unity, which draws the shape in the Scene view.
        /// </summary>
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static Matrix4x4 matrix { get; set; }
    }

    // Gizmo drawing only: no matrix arithmetic is needed.
    public struct Matrix4x4
    {
        /// <summary>
        /// Returns the default matrix whatever the arguments, unlike Unity, which builds the
        /// translate-rotate-scale matrix.
        /// </summary>
        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) => default;
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class PropertyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : PropertyAttribute
    {
        /// <summary>
        /// Discards the text, unlike Unity's attribute, which keeps it in a public tooltip field.
        /// </summary>
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : PropertyAttribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : PropertyAttribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type m_Type;
        public RequireComponent(Type requiredComponent) { m_Type = requiredComponent; }
    }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
        public Vector2 mainTextureScale { get; set; } = new Vector2(1, 1);
        public Vector2 mainTextureOffset { get; set; }
    }

    public class Mesh : Object
    {
        public int[] triangles { get; set; } = new int[0];
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; } = new Mesh();
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static float fogDensity { get; set; }
    }

    public class Sprite : Object
    {
    }

    public class ParticleSystem : Component
    {
        internal float m_Rate = 10f;

        public struct EmissionModule
        {
            internal ParticleSystem m_System;
            public float rateOverTimeMultiplier { get => m_System.m_Rate; set => m_System.m_Rate = value; }
        }

        public EmissionModule emission => new EmissionModule { m_System = this };
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Only marks the system as playing and emits no particles, unlike Unity.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class Renderer : Component
    {
        Material m_Material;

        public bool enabled { get; set; } = true;
        public Material material
        {
            get
            {
                if (m_Material == null) m_Material = new Material();
                return m_Material;
            }
            set => m_Material = value;
        }
    }

    public class LineRenderer : Renderer
    {
        internal readonly Vector3[] m_Positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position) => m_Positions[index] = position;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class Animator : Behaviour
    {
        internal readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();

        // The controller asset in its plainest form: the state each trigger leads to, set by the scene.
        internal Dictionary<string, string> m_Controller = new Dictionary<string, string>();

        internal string m_State = "";

        public void SetBool(string name, bool value) => m_Parameters[name] = value;

        /// <summary>
        /// Switches state at once and leaves the trigger set, unlike Unity, where the transition
        /// waits for the animator's update, which also consumes the trigger.
        /// </summary>
        public void SetTrigger(string name)
        {
            m_Parameters[name] = true;
            if (m_Controller.TryGetValue(name, out var state)) m_State = state;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { m_Name = m_State };
        public bool GetBool(string name) => m_Parameters.TryGetValue(name, out var v) && v is bool b && b;
    }

    public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static FullScreenMode fullScreenMode { get; private set; } = FullScreenMode.FullScreenWindow;

        public static void SetResolution(int width, int height, FullScreenMode fullscreenMode)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreenMode = fullscreenMode;
        }

        internal static void Reset() => SetResolution(1920, 1080, FullScreenMode.FullScreenWindow);
    }

    public static class Application
    {
        public static void Quit() => World.QuitRequested = true;
    }

    // An in-memory store.
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, float> s_Floats = new Dictionary<string, float>();
        internal static string s_File;

        public static float GetFloat(string key, float defaultValue) => s_Floats.TryGetValue(key, out var v) ? v : defaultValue;

        /// <summary>
        /// When the store is kept in a file, every changed value rewrites the whole file at once,
        /// unlike Unity, which writes on PlayerPrefs.Save or on quit.
        /// </summary>
        public static void SetFloat(string key, float value)
        {
            if (s_Floats.TryGetValue(key, out var old) && old == value) return;
            s_Floats[key] = value;
            if (s_File != null) File.WriteAllLines(s_File, s_Floats.Select(kv => kv.Key + "=" + kv.Value.ToString("R", CultureInfo.InvariantCulture)));
        }

        // The host keeps the values in a file between starts, as Unity does; the tests keep them in memory.
        internal static void Keep(string file)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            s_File = file;
            if (File.Exists(file))
                foreach (var kv in File.ReadAllLines(file).Select(line => line.Split('=')))
                    s_Floats[kv[0]] = float.Parse(kv[1], CultureInfo.InvariantCulture);
        }
    }

    // Fades a UI group as a whole.
    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    public class AudioSource : Behaviour
    {
        public float volume { get; set; } = 1f;
    }

    public struct AnimatorStateInfo
    {
        internal string m_Name;
        public bool IsName(string name) => m_Name == name;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;

        // The first enabled camera tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (var o in World.AllObjects())
                    if (o is Camera c && c.enabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        // A perspective ray from the camera through a screen point (pixels, origin bottom left).
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float t = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f), aspect = Screen.width / (float)Screen.height;
            float x = (pos.x / Screen.width * 2f - 1f) * t * aspect, y = (pos.y / Screen.height * 2f - 1f) * t;
            return new Ray(transform.position, transform.forward + transform.right * x + transform.up * y);
        }
    }
}
