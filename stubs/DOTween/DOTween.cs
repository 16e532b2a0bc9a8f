// Stand-in for DOTween (DG.Tweening): a small working tween engine; tweens move real values over the engine's time, with eases, delays, loops and callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, OutQuad }

    public enum PathType { Linear, CatmullRom }

    public enum PathMode { Ignore, Full3D }

    public abstract class Tween
    {
        internal object m_Target;
        internal float m_Duration, m_Delay, m_Waited, m_Elapsed;
        internal Ease m_Ease = Ease.OutQuad;
        internal TweenCallback m_OnComplete;
        internal bool m_Killed;
        Func<Action<float>> m_Begin;
        Action<float> m_Apply;

        internal Tween(object target, float duration, Func<Action<float>> begin)
        {
            m_Target = target;
            m_Duration = duration;
            m_Begin = begin;
        }

        // Returns false once the tween is over.
        internal bool Step(float dt)
        {
            if (m_Killed || (m_Target is UnityEngine.Object o && !o)) return false;
            if (m_Waited < m_Delay)
            {
                m_Waited += dt;
                if (m_Waited < m_Delay) return true;
                dt = m_Waited - m_Delay;
            }
            if (m_Apply == null) m_Apply = m_Begin();
            m_Elapsed += dt;
            float t = m_Duration <= 0f ? 1f : Math.Min(1f, m_Elapsed / m_Duration);
            m_Apply(Eval(m_Ease, t));
            if (t < 1f) return true;
            m_Killed = true;
            m_OnComplete?.Invoke();
            return false;
        }

        internal static float Eval(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                default: return -t * (t - 2f);
            }
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener(object target, float duration, Func<Action<float>> begin) : base(target, duration, begin) { }
    }

    sealed class ValueTweener : Tweener
    {
        internal ValueTweener(object target, float duration, Func<Action<float>> begin) : base(target, duration, begin) { }
    }

    internal static class TweenManager
    {
        static readonly List<Tween> s_Tweens = new List<Tween>();

        internal static T Add<T>(T tween) where T : Tween
        {
            s_Tweens.Add(tween);
            return tween;
        }

        internal static Tweener To(object target, float duration, Func<Action<float>> begin) =>
            Add(new ValueTweener(target, duration, begin));

        internal static void Update(float deltaTime, float unscaledDeltaTime)
        {
            foreach (var t in s_Tweens.ToArray())
                if (!t.Step(deltaTime)) s_Tweens.Remove(t);
        }

        internal static void Clear() => s_Tweens.Clear();
    }

    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * t;

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            TweenManager.To(target, duration, () =>
            {
                var start = target.localScale;
                return e => target.localScale = Lerp(start, endValue, e);
            });

        public static Tweener DOScaleY(this Transform target, float endValue, float duration) =>
            TweenManager.To(target, duration, () =>
            {
                float start = target.localScale.y;
                return e => { var s = target.localScale; s.y = start + (endValue - start) * e; target.localScale = s; };
            });

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration) =>
            TweenManager.To(target, duration, () =>
            {
                var start = target.rotation;
                var end = Quaternion.Euler(endValue);
                return e => target.rotation = Quaternion.Slerp(start, end, e);
            });

        // Moves along the waypoints from the current local position, at an even speed along the path.
        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null) =>
            TweenManager.To(target, duration, () =>
            {
                var pts = new List<Vector3> { target.localPosition };
                pts.AddRange(path);
                var samples = Sample(pts, pathType, Math.Max(1, resolution));
                var lengths = new float[samples.Count];
                for (int i = 1; i < samples.Count; i++) lengths[i] = lengths[i - 1] + Vector3.Distance(samples[i - 1], samples[i]);
                float total = lengths[lengths.Length - 1];
                return e =>
                {
                    float d = e * total;
                    int i = 1;
                    while (i < samples.Count - 1 && lengths[i] < d) i++;
                    float seg = lengths[i] - lengths[i - 1];
                    target.localPosition = samples.Count == 1 ? samples[0]
                        : Lerp(samples[i - 1], samples[i], seg > 0 ? (d - lengths[i - 1]) / seg : 1f);
                };
            });

        static List<Vector3> Sample(List<Vector3> pts, PathType type, int resolution)
        {
            if (type == PathType.Linear || pts.Count < 2) return pts;
            var list = new List<Vector3> { pts[0] };
            for (int i = 0; i < pts.Count - 1; i++)
            {
                Vector3 p0 = pts[Math.Max(i - 1, 0)], p1 = pts[i], p2 = pts[i + 1], p3 = pts[Math.Min(i + 2, pts.Count - 1)];
                for (int s = 1; s <= resolution; s++)
                {
                    float t = s / (float)resolution, t2 = t * t, t3 = t2 * t;
                    list.Add(0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3));
                }
            }
            return list;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.m_Delay = delay;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.m_OnComplete = action;
            return t;
        }
    }
}
