// Stand-in for the Unity player loop: the registry of live objects, their lifecycle callbacks, coroutines, Invoke, Destroy, Instantiate and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal double m_ReadyTime;
        internal int m_ReadyFrame;
        internal bool m_Done;
    }

    internal static class World
    {
        /// <summary>
        /// The fixed step is always 0.02 s here, which is Unity's default, but Unity lets
        /// Time.fixedDeltaTime change it.
        /// </summary>
        internal const float FrameTime = 0.02f;

        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour mb, string method, double due, float rate)> s_Invokes = new List<(MonoBehaviour, string, double, float)>();
        static readonly List<(Object obj, double due)> s_Destroys = new List<(Object, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        internal static string ActiveScene = "";
        static string s_PendingScene;
        static int s_LoadDepth;
        static float s_FixedAccumulator;
        internal static bool InFrame;
        internal static bool QuitRequested;

        internal static void Register(GameObject go) => s_Objects.Add(go);

        // A prefab: an asset outside the scene that Instantiate copies; it gets no callbacks.
        internal static void MakeAsset(GameObject go) => Subtree(go, g => s_Objects.Remove(g));

        internal static IEnumerable<GameObject> GameObjects() => s_Objects.ToArray();

        internal static IEnumerable<Object> AllObjects()
        {
            foreach (var go in s_Objects.ToArray())
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                yield return go;
                foreach (var c in go.m_Components.ToArray())
                    if (!c.m_Destroyed) yield return c;
            }
        }

        // ---- lifecycle ----

        internal static Component AddComponent(GameObject go, Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (go.GetComponent(req.m_Type) == null) AddComponent(go, req.m_Type);
            if (type == typeof(Transform) || type.IsInstanceOfType(go.transform)) return go.transform;
            if (type == typeof(RectTransform)) return ToRect(go);
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = go;
            go.m_Components.Add(c);
            if (s_LoadDepth == 0 && go.activeInHierarchy) Awake(c);
            return c;
        }

        // A UI object's Transform becomes a RectTransform in place, keeping its pose and hierarchy.
        static RectTransform ToRect(GameObject go)
        {
            var old = go.transform;
            var rt = new RectTransform { m_GameObject = go, localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale };
            rt.m_Parent = old.m_Parent;
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            foreach (var child in old.m_Children) { child.m_Parent = rt; rt.m_Children.Add(child); }
            go.m_Transform = rt;
            go.m_Components[0] = rt;
            return rt;
        }

        static void Awake(Component c)
        {
            if (c.m_Awoken || c.m_Destroyed) return;
            c.m_Awoken = true;
            if (c is MonoBehaviour mb)
            {
                Call(mb, "Awake", null);
                if (mb.m_Enabled && !mb.m_Destroyed) Call(mb, "OnEnable", null);
            }
        }

        internal static void BeginLoad() => s_LoadDepth++;
        internal static void EndLoad()
        {
            if (--s_LoadDepth > 0) return;
            foreach (var go in s_Objects.ToArray())
                if (!go.m_Destroyed && go.activeInHierarchy)
                    foreach (var c in go.m_Components.ToArray()) Awake(c);
        }

        internal static void SetActive(GameObject go, bool value)
        {
            var before = new List<(GameObject go, bool was)>();
            Subtree(go, g => before.Add((g, g.activeInHierarchy)));
            go.m_ActiveSelf = value;
            if (s_LoadDepth > 0) return;
            foreach (var (g, was) in before)
            {
                bool now = g.activeInHierarchy;
                if (was == now) continue;
                foreach (var c in g.m_Components.ToArray())
                {
                    if (now)
                    {
                        if (!c.m_Awoken) Awake(c);
                        else if (c is MonoBehaviour mb && mb.m_Enabled) Call(mb, "OnEnable", null);
                    }
                    else if (c is MonoBehaviour mb && c.m_Awoken)
                    {
                        if (mb.m_Enabled) Call(mb, "OnDisable", null);
                        StopCoroutines(mb);
                    }
                }
            }
        }

        static void Subtree(GameObject go, Action<GameObject> action)
        {
            action(go);
            foreach (var child in go.transform.m_Children.ToArray()) Subtree(child.gameObject, action);
        }

        // ---- reflection calls ----

        static MethodInfo Find(Type type, string name)
        {
            if (s_Methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethodDefinition) { m = mi; break; }
            s_Methods[(type, name)] = m;
            return m;
        }

        internal static bool Has(MonoBehaviour mb, string method) => Find(mb.GetType(), method) != null;

        internal static object Call(MonoBehaviour mb, string method, object arg)
        {
            var m = Find(mb.GetType(), method);
            if (m == null) return null;
            try
            {
                return m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { m_Owner = owner };
            co.m_Stack.Push(routine);
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine co)
        {
            if (co != null && co.m_Owner == owner) co.m_Done = true;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in s_Coroutines)
                if (co.m_Owner == (object)owner) co.m_Done = true;
        }

        static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                var e = co.m_Stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); co.m_Done = true; return; }
                if (!more)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) co.m_Done = true;
                    continue;
                }
                var current = e.Current;
                if (current is IEnumerator nested) { co.m_Stack.Push(nested); continue; }
                // Any other yielded value waits only until the next frame's coroutine step after
                // Update. So WaitForEndOfFrame and WaitForFixedUpdate resume there too, unlike
                // Unity, which resumes them at the end of the same frame and after the next
                // FixedUpdate.
                co.m_Wait = current;
                co.m_ReadyFrame = Time.frameCount + 1;
                co.m_ReadyTime = current is WaitForSeconds w ? Time.s_Time + w.m_Seconds : 0;
                return;
            }
        }

        static void StepCoroutines()
        {
            foreach (var co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                if (co.m_Owner.m_Destroyed) { co.m_Done = true; continue; }
                if (Time.frameCount < co.m_ReadyFrame || Time.s_Time + 1e-5 < co.m_ReadyTime) continue;
                if (co.m_Wait is Coroutine other && !other.m_Done) continue;
                Advance(co);
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float rate) =>
            s_Invokes.Add((mb, method, Time.s_Time + time, rate));

        internal static void CancelInvoke(MonoBehaviour mb, string method) =>
            s_Invokes.RemoveAll(i => i.mb == (object)mb && (method == null || i.method == method));

        static void StepInvokes()
        {
            var due = s_Invokes.FindAll(i => i.due <= Time.s_Time + 1e-5);
            foreach (var inv in due)
            {
                s_Invokes.Remove(inv);
                if (inv.mb.m_Destroyed) continue;
                if (inv.rate >= 0) s_Invokes.Add((inv.mb, inv.method, inv.due + Math.Max(inv.rate, FrameTime), inv.rate));
                Call(inv.mb, inv.method, null);
            }
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (obj) s_Destroys.Add((obj, Time.s_Time + t));
        }

        static void StepDestroys()
        {
            var due = s_Destroys.FindAll(d => d.due <= Time.s_Time + 1e-5);
            s_Destroys.RemoveAll(d => d.due <= Time.s_Time + 1e-5);
            foreach (var d in due) DestroyNow(d.obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.m_Children.ToArray()) DestroyNow(child.gameObject);
                bool active = go.activeInHierarchy;
                foreach (var c in go.m_Components.ToArray()) DestroyComponent(c, active);
                go.transform.m_Parent?.m_Children.Remove(go.transform);
                go.m_Destroyed = true;
                s_Objects.Remove(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                DestroyComponent(c, c.gameObject.activeInHierarchy);
                c.gameObject.m_Components.Remove(c);
            }
            else obj.m_Destroyed = true;
        }

        static void DestroyComponent(Component c, bool active)
        {
            if (c is MonoBehaviour mb && c.m_Awoken)
            {
                if (active && mb.m_Enabled) Call(mb, "OnDisable", null);
                Call(mb, "OnDestroy", null);
                StopCoroutines(mb);
            }
            c.m_Destroyed = true;
        }

        // ---- instantiate ----

        static readonly MethodInfo s_MemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static Object Clone(Object original, Transform parent, bool setPose = false, Vector3 pos = default, Quaternion rot = default)
        {
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var copy = (Object)s_MemberwiseClone.Invoke(original, null);
                copy.Renew();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            BeginLoad();
            var dst = CloneTree(srcGo, map);
            foreach (var pair in map)
                if (pair.Value is Component c && !(c is Transform)) Remap(c, map);
            dst.name = srcGo.name + "(Clone)";
            if (parent != null) dst.transform.SetParent(parent, false);
            if (setPose) { dst.transform.position = pos; dst.transform.rotation = rot; }
            else if (parent == null) { dst.transform.position = srcGo.transform.position; dst.transform.rotation = srcGo.transform.rotation; }
            EndLoad();
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var dst = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            dst.m_ActiveSelf = src.m_ActiveSelf;
            map[src] = dst;
            if (src.transform is RectTransform srcRect) ToRect(dst).anchoredPosition = srcRect.anchoredPosition;
            map[src.transform] = dst.transform;
            dst.transform.localPosition = src.transform.localPosition;
            dst.transform.localRotation = src.transform.localRotation;
            dst.transform.localScale = src.transform.localScale;
            foreach (var c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                // MemberwiseClone copies every field, private and non-serialized ones included,
                // unlike Unity's Instantiate, which copies only serialized fields and leaves the
                // others at their defaults.
                var copy = (Component)s_MemberwiseClone.Invoke(c, null);
                copy.Renew();
                copy.m_Awoken = false;
                if (copy is MonoBehaviour mb) mb.m_Started = false;
                copy.m_GameObject = dst;
                dst.m_Components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in src.transform.m_Children)
            {
                var cd = CloneTree(child.gameObject, map);
                cd.transform.SetParent(dst.transform, false);
            }
            return dst;
        }

        static void Remap(object target, Dictionary<Object, Object> map)
        {
            for (var t = target.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(target, CopyValue(f.GetValue(target), map));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case Array a:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                    return na;
                case IList list when v.GetType().IsGenericType:
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var item in list) nl.Add(CopyValue(item, map));
                    return nl;
            }
            var type = v.GetType();
            if (type.IsClass && type.IsSerializable && !(v is Delegate) && type.Namespace != "System")
            {
                var copy = s_MemberwiseClone.Invoke(v, null);
                Remap(copy, map);
                return copy;
            }
            return v;
        }

        // ---- frame loop ----

        static IEnumerable<MonoBehaviour> Behaviours(bool started)
        {
            foreach (var go in s_Objects.ToArray())
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                foreach (var c in go.m_Components.ToArray())
                    if (c is MonoBehaviour mb && mb.m_Enabled && mb.m_Awoken && !mb.m_Destroyed && go.activeInHierarchy && mb.m_Started == started)
                        yield return mb;
            }
        }

        static void RunStarts()
        {
            foreach (var mb in Behaviours(false))
            {
                mb.m_Started = true;
                if (Call(mb, "Start", null) is IEnumerator routine) StartCoroutine(mb, routine);
            }
        }

        static void CallAll(string method)
        {
            foreach (var mb in Behaviours(true))
                if (!mb.m_Destroyed && mb.m_Enabled && mb.gameObject.activeInHierarchy) Call(mb, method, null);
        }

        internal static void Step()
        {
            InFrame = true;
            Time.BeginFrame();
            Input.BeginFrame();
            RunStarts();
            s_FixedAccumulator += Time.deltaTime;
            while (s_FixedAccumulator >= FrameTime - 1e-6f)
            {
                s_FixedAccumulator -= FrameTime;
                Time.s_InFixed = true;
                CallAll("FixedUpdate");
                Physics.Simulate(FrameTime);
                Time.s_InFixed = false;
            }
            RunStarts();
            CallAll("Update");
            AI.NavMeshAgent.StepAll(Time.deltaTime);
            DG.Tweening.TweenManager.Update(Time.deltaTime, Time.unscaledDeltaTime);
            StepCoroutines();
            StepInvokes();
            CallAll("LateUpdate");
            StepDestroys();
            InFrame = false;
            LoadPending();
        }

        // A load asked for in the frame (or in a command) takes effect once its work is done.
        internal static void LoadPending()
        {
            if (s_PendingScene != null)
            {
                var name = s_PendingScene;
                s_PendingScene = null;
                LoadNow(name);
            }
        }

        // ---- scenes ----

        internal static void RequestLoad(string name)
        {
            if (!Scenes.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' is not registered");
            if (InFrame) s_PendingScene = name;
            else LoadNow(name);
        }

        static void LoadNow(string name)
        {
            Clear();
            ActiveScene = name;
            BeginLoad();
            try { Scenes[name](); }
            finally { EndLoad(); }
        }

        internal static void Clear()
        {
            foreach (var go in s_Objects.ToArray())
                if (go.transform.parent == null) DestroyNow(go);
            s_Objects.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_Destroys.Clear();
            s_PendingScene = null;
            s_FixedAccumulator = 0f;
            Physics.Reset();
        }
    }
}
