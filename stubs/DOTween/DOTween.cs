// Stand-in for DOTween (DG.Tweening): a small working tween engine; tweens and sequences move real values over the engine's time, with eases, delays, loops, relative mode, callbacks and kill.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<T>();
    public delegate void DOSetter<T>(T value);

    public enum Ease { Linear, InSine, OutSine, OutQuad, InOutQuad, InQuart, OutQuart, InOutQuart, OutBack, OutBounce, OutElastic }

    public enum LoopType { Restart, Yoyo, Incremental }

    public enum RotateMode { Fast, FastBeyond360 }

    public enum PathType { Linear, CatmullRom }

    public enum PathMode { Ignore, Full3D }

    public abstract class Tween
    {
        internal object m_Target;
        internal float m_Duration, m_Delay, m_Elapsed;
        internal int m_Loops = 1;
        internal LoopType m_LoopType;
        internal Ease m_Ease = Ease.OutQuad;
        internal bool m_Relative, m_Killed, m_Completed, m_Paused, m_Unscaled;
        internal TweenCallback m_OnComplete, m_OnStepComplete;
        internal int m_StepsDone;
        internal Sequence m_Parent;

        internal float FullDuration => m_Delay + m_Duration * Math.Max(1, m_Loops);

        // Applies the state at time t since the tween began (after its delay); true once it is complete.
        internal abstract bool Goto(float t);

        internal static float Eval(Ease ease, float t)
        {
            const float pi = (float)Math.PI;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - (float)Math.Cos(t * pi / 2f);
                case Ease.OutSine: return (float)Math.Sin(t * pi / 2f);
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                case Ease.InQuart: return t * t * t * t;
                case Ease.OutQuart: return 1f - (float)Math.Pow(1f - t, 4);
                case Ease.InOutQuart: return t < 0.5f ? 8f * t * t * t * t : 1f - 8f * (float)Math.Pow(1f - t, 4);
                case Ease.OutBack: return 1f + 2.70158f * (float)Math.Pow(t - 1f, 3) + 1.70158f * (float)Math.Pow(t - 1f, 2);
                case Ease.OutElastic: return t <= 0f || t >= 1f ? t : (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * (2 * Math.PI / 3)) + 1);
                case Ease.OutBounce:
                    if (t < 1f / 2.75f) return 7.5625f * t * t;
                    if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                    if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                    t -= 2.625f / 2.75f;
                    return 7.5625f * t * t + 0.984375f;
                default: return -t * (t - 2f);
            }
        }

        // Splits t into the loop it falls in and the eased position in that loop.
        internal bool Position(float t, out int loop, out float u)
        {
            bool done = Span(t, out loop, out u);
            for (int steps = done ? Math.Max(1, m_Loops) : loop; m_StepsDone < steps; m_StepsDone++) m_OnStepComplete?.Invoke();
            return done;
        }

        bool Span(float t, out int loop, out float u)
        {
            bool done = m_Loops >= 0 && t >= m_Duration * m_Loops;
            if (m_Duration <= 0f) { loop = Math.Max(0, m_Loops - 1); u = 1f; return true; }
            if (float.IsInfinity(m_Duration)) { loop = 0; u = Eval(m_Ease, 0f); return false; }
            if (done) t = m_Duration * m_Loops;
            loop = Math.Min((int)(t / m_Duration), done ? m_Loops - 1 : int.MaxValue);
            float local = done && t >= m_Duration * (loop + 1) ? 1f : (t - loop * m_Duration) / m_Duration;
            if (m_LoopType == LoopType.Yoyo && loop % 2 == 1) local = 1f - local;
            u = Eval(m_Ease, local);
            if (m_LoopType == LoopType.Incremental) u += loop;
            return done;
        }

        internal void Complete()
        {
            if (m_Completed) return;
            m_Completed = true;
            m_OnComplete?.Invoke();
        }
    }

    public class Tweener : Tween
    {
        readonly Func<bool, Action<float>> m_Begin;
        Action<float> m_Apply;

        internal Tweener(object target, float duration, Func<bool, Action<float>> begin)
        {
            m_Target = target;
            m_Duration = duration;
            m_Begin = begin;
        }

        internal override bool Goto(float t)
        {
            if (m_Apply == null) m_Apply = m_Begin(m_Relative);
            bool done = Position(t, out _, out float u);
            m_Apply(u);
            return done;
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<(float at, Tween tween)> m_Items = new List<(float, Tween)>();
        readonly List<(float at, TweenCallback call, bool done)> m_Calls = new List<(float, TweenCallback, bool)>();
        float m_LastStart;

        internal Sequence() { m_Ease = Ease.Linear; }

        internal void Add(float at, Tween t)
        {
            TweenManager.Remove(t);
            t.m_Parent = this;
            m_Items.Add((at, t));
            m_Duration = Math.Max(m_Duration, at + t.FullDuration);
        }

        public Sequence Append(Tween t)
        {
            m_LastStart = m_Duration;
            Add(m_Duration, t);
            return this;
        }

        public Sequence Join(Tween t)
        {
            Add(m_LastStart, t);
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            m_Calls.Add((m_Duration, callback, false));
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            m_Duration += interval;
            return this;
        }

        internal override bool Goto(float t)
        {
            bool done = Position(t, out _, out float u);
            // At the end every nested tween and callback is run to its end, whatever the rounding of the times.
            float local = u * m_Duration;
            for (int i = 0; i < m_Calls.Count; i++)
            {
                if (m_Calls[i].done || (!done && local < m_Calls[i].at)) continue;
                m_Calls[i] = (m_Calls[i].at, m_Calls[i].call, true);
                m_Calls[i].call?.Invoke();
            }
            foreach (var (at, tween) in m_Items.ToArray())
            {
                if (tween.m_Killed || (!done && local < at + tween.m_Delay)) continue;
                if (tween.Goto(done ? tween.m_Duration * Math.Max(1, tween.m_Loops) : local - at - tween.m_Delay)) tween.Complete();
            }
            return done;
        }
    }

    internal static class TweenManager
    {
        static readonly List<Tween> s_Tweens = new List<Tween>();

        internal static T Add<T>(T tween) where T : Tween
        {
            s_Tweens.Add(tween);
            return tween;
        }

        internal static void Remove(Tween t) => s_Tweens.Remove(t);

        internal static Tweener To(object target, float duration, Func<bool, Action<float>> begin) =>
            Add(new Tweener(target, duration, begin));

        internal static void Update(float deltaTime, float unscaledDeltaTime)
        {
            foreach (var t in s_Tweens.ToArray())
            {
                if (!t.m_Killed && t.m_Target is UnityEngine.Object o && !o) t.m_Killed = true;
                if (t.m_Killed) { s_Tweens.Remove(t); continue; }
                if (t.m_Paused) continue;
                t.m_Elapsed += t.m_Unscaled ? unscaledDeltaTime : deltaTime;
                if (t.m_Elapsed < t.m_Delay) continue;
                if (!t.Goto(t.m_Elapsed - t.m_Delay)) continue;
                s_Tweens.Remove(t);
                t.m_Killed = true;
                t.Complete();
            }
        }

        internal static int Kill(object target, bool complete)
        {
            int n = 0;
            foreach (var t in s_Tweens.ToArray())
                if (!t.m_Killed && ReferenceEquals(t.m_Target, target)) { t.Kill(complete); n++; }
            return n;
        }

        internal static int Pause(object target)
        {
            int n = 0;
            foreach (var t in s_Tweens)
                if (!t.m_Killed && ReferenceEquals(t.m_Target, target)) { t.m_Paused = true; n++; }
            return n;
        }

        internal static void Clear() => s_Tweens.Clear();
    }

    public static class DOTween
    {
        public static Sequence Sequence() => TweenManager.Add(new Sequence());

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            TweenManager.To(null, duration, relative =>
            {
                float start = getter(), end = relative ? start + endValue : endValue;
                return u => setter(start + (end - start) * u);
            });

        // The stand-in grows as needed.
        public static void SetTweensCapacity(int tweenersCapacity, int sequencesCapacity) { }
    }

    public static class DOVirtual
    {
        // Calls back after the delay, on unscaled time unless told otherwise.
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            var t = TweenManager.To(null, 0f, relative => u => { });
            t.m_Delay = delay;
            t.m_Unscaled = ignoreTimeScale;
            t.m_OnComplete = callback;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * t;

        // A tween of a Vector3 from its value at the start to the end value (or by it, when relative).
        static Tweener Vector(object target, Func<Vector3> get, Action<Vector3> set, Vector3 endValue, float duration) =>
            TweenManager.To(target, duration, relative =>
            {
                var start = get();
                var end = relative ? start + endValue : endValue;
                return u => set(Lerp(start, end, u));
            });

        // Kills the tweens of the target; the count killed.
        public static int DOKill(this Component target, bool complete = false) => TweenManager.Kill(target, complete);
        public static int DOPause(this Component target) => TweenManager.Pause(target);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration);

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        // Shakes the rotation by random angles up to strength, fading out to the start rotation.
        public static Tweener DOShakeRotation(this Transform target, float duration, float strength = 90f, int vibrato = 10, float randomness = 90f, bool fadeOut = true) =>
            TweenManager.To(target, duration, relative =>
            {
                var start = target.localRotation;
                return u =>
                {
                    // vibrato and randomness are ignored in this stub, which draws new random
                    // angles on every update. DOTween uses vibrato to set how many shakes happen
                    // and randomness to limit how much each shake's direction varies.
                    float amount = strength * (fadeOut ? 1f - u : 1f) * (u >= 1f ? 0f : 1f);
                    target.localRotation = start * Quaternion.Euler(UnityEngine.Random.Range(-amount, amount), UnityEngine.Random.Range(-amount, amount), UnityEngine.Random.Range(-amount, amount));
                };
            });

        // Shakes the position by random offsets up to strength, fading out to the start position.
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f) =>
            TweenManager.To(target, duration, relative =>
            {
                var start = target.localPosition;
                return u =>
                {
                    // This stub draws a new random offset on every update and has no vibrato,
                    // randomness, snapping or fadeOut parameters. DOTween's DOShakePosition
                    // accepts them and uses vibrato to set the number of shakes.
                    float amount = u >= 1f ? 0f : strength * (1f - u);
                    target.localPosition = start + new Vector3(UnityEngine.Random.Range(-amount, amount), UnityEngine.Random.Range(-amount, amount), UnityEngine.Random.Range(-amount, amount));
                };
            });

        // The material's texture offset.
        public static Tweener DOOffset(this Material target, Vector2 endValue, float duration) =>
            TweenManager.To(target, duration, relative =>
            {
                Vector3 start = target.mainTextureOffset, end = relative ? start + (Vector3)endValue : (Vector3)endValue;
                return u => target.mainTextureOffset = Lerp(start, end, u);
            });

        public static Tweener DOScaleY(this Transform target, float endValue, float duration) =>
            TweenManager.To(target, duration, relative =>
            {
                float start = target.localScale.y, end = relative ? start + endValue : endValue;
                return u => { var s = target.localScale; s.y = start + (end - start) * u; target.localScale = s; };
            });

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            TweenManager.To(target, duration, relative =>
            {
                float start = target.alpha, end = relative ? start + endValue : endValue;
                return u => target.alpha = start + (end - start) * u;
            });

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration) =>
            Axis(target, () => target.anchoredPosition, v => target.anchoredPosition = v, 1, endValue, duration);

        public static Tweener DOAnchorMin(this RectTransform target, Vector2 endValue, float duration) =>
            Vector(target, () => target.anchorMin, v => target.anchorMin = v, endValue, duration);

        public static Tweener DOAnchorMax(this RectTransform target, Vector2 endValue, float duration) =>
            Vector(target, () => target.anchorMax, v => target.anchorMax = v, endValue, duration);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration) =>
            Vector(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) =>
            Vector(target, () => target.position, v => target.position = v, endValue, duration);

        public static Tweener DOMoveY(this Transform target, float endValue, float duration) =>
            Axis(target, () => target.position, v => target.position = v, 1, endValue, duration);

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration) =>
            Axis(target, () => target.localPosition, v => target.localPosition = v, 1, endValue, duration);

        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration) =>
            Axis(target, () => target.localPosition, v => target.localPosition = v, 2, endValue, duration);

        // One axis of a Vector3 to the end value.
        static Tweener Axis(Transform target, Func<Vector3> get, Action<Vector3> set, int axis, float endValue, float duration) =>
            TweenManager.To(target, duration, relative =>
            {
                float start = get()[axis], end = relative ? start + endValue : endValue;
                return u => { var v = get(); v[axis] = start + (end - start) * u; set(v); };
            });

        // Moves to the end position in numJumps arcs of jumpPower height.
        public static Tweener DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false) =>
            TweenManager.To(target, duration, relative =>
            {
                var start = target.position;
                var end = relative ? start + endValue : endValue;
                return u =>
                {
                    // snapping is ignored here, while DOTween rounds the values to whole numbers
                    // when it is true. DOTween's DOJump also returns a Sequence, whereas this stub
                    // returns one Tweener.
                    float hop = u * numJumps % 1f;
                    target.position = Lerp(start, end, u) + Vector3.up * (jumpPower * 4f * hop * (1f - hop));
                };
            });

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(target, () => target.rotation, q => target.rotation = q, endValue, duration, mode);

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(target, () => target.localRotation, q => target.localRotation = q, endValue, duration, mode);

        // Fast takes the shortest way to the end rotation; FastBeyond360 turns through the Euler angles as given, full turns too.
        static Tweener Rotate(Transform target, Func<Quaternion> get, Action<Quaternion> set, Vector3 endValue, float duration, RotateMode mode) =>
            TweenManager.To(target, duration, relative =>
            {
                var start = get();
                var startEuler = start.eulerAngles;
                var endEuler = relative ? startEuler + endValue : endValue;
                if (mode == RotateMode.FastBeyond360) return u => set(Quaternion.Euler(Lerp(startEuler, endEuler, u)));
                var end = Quaternion.Euler(endEuler);
                return u => set(Quaternion.Slerp(start, end, u));
            });

        /// <summary>
        /// pathMode and gizmoColor are ignored here. In DOTween, pathMode governs how the target is
        /// oriented along the path when look-ahead orientation is used, and gizmoColor only colours
        /// the editor gizmo.
        /// </summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null) =>
            Path(target, () => target.position, v => target.position = v, path, duration, pathType, resolution);

        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null) =>
            Path(target, () => target.localPosition, v => target.localPosition = v, path, duration, pathType, resolution);

        // Moves along the waypoints from the current position, at an even speed along the path.
        static Tweener Path(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3[] path, float duration, PathType pathType, int resolution) =>
            TweenManager.To(target, duration, relative =>
            {
                var pts = new List<Vector3> { get() };
                pts.AddRange(path);
                var samples = Sample(pts, pathType, Math.Max(1, resolution));
                var lengths = new float[samples.Count];
                for (int i = 1; i < samples.Count; i++) lengths[i] = lengths[i - 1] + Vector3.Distance(samples[i - 1], samples[i]);
                float total = lengths[lengths.Length - 1];
                return u =>
                {
                    float d = Mathf.Clamp01(u) * total;
                    int i = 1;
                    while (i < samples.Count - 1 && lengths[i] < d) i++;
                    float seg = samples.Count > 1 ? lengths[i] - lengths[i - 1] : 0f;
                    set(samples.Count == 1 ? samples[0] : Lerp(samples[i - 1], samples[i], seg > 0 ? (d - lengths[i - 1]) / seg : 1f));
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

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.m_Ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.m_Loops = loops == 0 ? 1 : loops;
            t.m_LoopType = loopType;
            return t;
        }

        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
        {
            t.m_Relative = isRelative;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween => t.SetLoops(loops, LoopType.Restart);

        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.m_OnStepComplete = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.m_OnComplete = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || t.m_Killed) return;
            if (complete && t.Goto(t.m_Duration * Math.Max(1, t.m_Loops))) t.Complete();
            t.m_Killed = true;
        }
    }
}
