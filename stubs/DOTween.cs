// A small working replacement for DOTween (DG.Tweening): tweens and sequences that really move
// their targets, advanced every frame by the player loop of the Unity stand-in.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// This stub has only these five of DOTween's many ease types.
    /// </summary>
    public enum Ease
    {
        Linear,
        InOutQuad,
        OutQuad,
        OutBack,
        OutElastic
    }

    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental
    }

    /// <summary>
    /// This stub lacks DOTween's WorldAxisAdd and LocalAxisAdd modes.
    /// </summary>
    public enum RotateMode
    {
        Fast,
        FastBeyond360
    }

    public static class DOTween
    {
        private static readonly List<Tween> s_Playing = new List<Tween>();

        public static Sequence Sequence() => Add(new Sequence());

        internal static T Add<T>(T tween) where T : Tween
        {
            s_Playing.Add(tween);
            return tween;
        }

        internal static void Remove(Tween tween) => s_Playing.Remove(tween);

        internal static void Clear() => s_Playing.Clear();

        /// <summary>
        /// Advances every playing tween that is not inside a sequence by this frame's time.
        /// </summary>
        internal static void Update()
        {
            foreach (Tween tween in s_Playing.ToList())
            {
                if (tween.m_Playing && !tween.m_Killed)
                {
                    tween.Advance(tween.m_Unscaled ? Time.unscaledDeltaTime : Time.deltaTime);
                }
            }
        }
    }

    public abstract class Tween
    {
        public TweenCallback onComplete;

        internal float m_Duration;
        internal int m_Loops = 1;
        internal LoopType m_LoopType;
        internal Ease m_Ease = Ease.OutQuad;
        internal bool m_AutoKill = true;
        internal bool m_Unscaled;
        internal bool m_Playing = true;
        internal bool m_Killed;
        internal bool m_Started;
        internal float m_Elapsed;

        /// <summary>
        /// The whole length with every loop; infinite loops never end.
        /// </summary>
        internal float FullDuration => m_Loops < 0 ? float.PositiveInfinity : m_Duration * m_Loops;

        /// <summary>
        /// Takes the start values; called when the tween (or its sequence) first plays.
        /// </summary>
        protected abstract void Begin();

        /// <summary>
        /// Sets the targets for a time inside one loop.
        /// </summary>
        protected abstract void Apply(int loop, float time);

        internal void Goto(float elapsed)
        {
            if (!m_Started)
            {
                m_Started = true;
                Begin();
            }
            m_Elapsed = Math.Min(elapsed, FullDuration);
            if (m_Duration <= 0)
            {
                Apply(0, 0);
                return;
            }
            int loop = (int) (m_Elapsed / m_Duration);
            if (m_Elapsed >= FullDuration)
            {
                Apply(m_Loops - 1, m_Duration);
                return;
            }
            Apply(loop, m_Elapsed - loop * m_Duration);
        }

        internal void Advance(float delta)
        {
            Goto(m_Elapsed + delta);
            if (m_Elapsed >= FullDuration)
            {
                Finish();
            }
        }

        internal void Finish()
        {
            m_Playing = false;
            onComplete?.Invoke();
            if (m_AutoKill)
            {
                this.Kill();
            }
        }
    }

    /// <summary>
    /// Tweens one value, held as a Vector3, between a start and an end.
    /// </summary>
    public class Tweener : Tween
    {
        private readonly Func<Vector3> m_Getter;
        private readonly Action<Vector3> m_Setter;
        private readonly Func<Vector3, Vector3, Vector3> m_ToEnd;
        private Vector3 m_Start;
        private Vector3 m_End;
        private bool m_From;

        internal Tweener(Func<Vector3> getter, Action<Vector3> setter, Vector3 end, float duration,
            Func<Vector3, Vector3, Vector3> toEnd = null)
        {
            m_Getter = getter;
            m_Setter = setter;
            m_End = end;
            m_Duration = duration;
            m_ToEnd = toEnd;
        }

        protected override void Begin()
        {
            if (!m_From)
            {
                m_Start = m_Getter();
                m_End = m_ToEnd == null ? m_End : m_ToEnd(m_Start, m_End);
            }
        }

        /// <summary>
        /// The end becomes the current value and the target jumps to the given value.
        /// </summary>
        internal void MakeFrom()
        {
            m_From = true;
            m_Start = m_End;
            m_End = m_Getter();
            m_Setter(m_Start);
        }

        protected override void Apply(int loop, float time)
        {
            float t = time / m_Duration;
            if (m_LoopType == LoopType.Yoyo && loop % 2 == 1)
            {
                t = 1 - t;
            }
            Vector3 change = m_End - m_Start;
            Vector3 offset = m_LoopType == LoopType.Incremental ? change * loop : Vector3.zero;
            m_Setter(m_Start + offset + change * Evaluate(m_Ease, t));
        }

        private static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InOutQuad:
                    return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
                case Ease.OutBack:
                    return 1 + 2.70158f * MathF.Pow(t - 1, 3) + 1.70158f * MathF.Pow(t - 1, 2);
                case Ease.OutElastic:
                    return t <= 0 || t >= 1 ? t : MathF.Pow(2, -10 * t) * MathF.Sin((t * 10 - 0.75f) * 2 * MathF.PI / 3) + 1;
                default:
                    return 1 - (1 - t) * (1 - t);
            }
        }
    }

    /// <summary>
    /// Drives its children by its own time, each from its insert position.
    /// </summary>
    public class Sequence : Tween
    {
        internal readonly List<(float Position, Tween Tween)> m_Children = new List<(float, Tween)>();

        internal Sequence()
        {
        }

        protected override void Begin()
        {
            Apply(0, 0);
        }

        protected override void Apply(int loop, float time)
        {
            foreach ((float position, Tween child) in m_Children)
            {
                child.Goto(Math.Clamp(time - position, 0, child.FullDuration));
            }
        }
    }

    public static class TweenExtensions
    {
        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            DOTween.Remove(t);
            s.m_Children.Add((atPosition, t));
            s.m_Duration = Math.Max(s.m_Duration, atPosition + t.FullDuration);
            return s;
        }

        public static Sequence Append(this Sequence s, Tween t) => s.Insert(s.m_Duration, t);

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.m_Duration += interval;
            return s;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.m_Loops = loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.m_LoopType = loopType;
            return t.SetLoops(loops);
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.m_Ease = ease;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            t.m_AutoKill = autoKillOnCompletion;
            return t;
        }

        /// <summary>
        /// True runs the tween on unscaled time.
        /// </summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.m_Unscaled = isIndependentUpdate;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T From<T>(this T t) where T : Tweener
        {
            t.MakeFrom();
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            t.m_Playing = false;
            return t;
        }

        public static void Restart(this Tween t)
        {
            if (!t.m_Killed)
            {
                t.Goto(0);
                t.m_Playing = true;
            }
        }

        /// <summary>
        /// Back to the start, paused.
        /// </summary>
        public static void Rewind(this Tween t)
        {
            if (!t.m_Killed && t.m_Started)
            {
                t.Goto(0);
            }
            t.m_Playing = false;
        }

        /// <summary>
        /// Jumps to the end and completes; a tween with infinite loops is left as it is.
        /// </summary>
        public static void Complete(this Tween t)
        {
            if (!t.m_Killed && t.m_Loops >= 0)
            {
                t.Goto(t.FullDuration);
                t.Finish();
            }
        }

        /// <summary>
        /// DOTween's Kill takes an optional flag to complete the tween first; this stub has no such
        /// flag and never invokes onComplete when killing.
        /// </summary>
        public static void Kill(this Tween t)
        {
            t.m_Killed = true;
            t.m_Playing = false;
            DOTween.Remove(t);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            DOTween.Add(new Tweener(() => target.localScale, v => target.localScale = v, endValue, duration));

        /// <summary>
        /// Fast turns the shortest way; FastBeyond360 turns the whole way to the given angles.
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            DOTween.Add(new Tweener(() => target.rotation.eulerAngles, v => target.rotation = Quaternion.Euler(v), endValue, duration,
                mode == RotateMode.Fast ? (start, end) => start + new Vector3(Mathf.DeltaAngle(start.x, end.x),
                    Mathf.DeltaAngle(start.y, end.y), Mathf.DeltaAngle(start.z, end.z)) : null));

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration) =>
            To(() => target.anchoredPosition.x, x => target.anchoredPosition = new Vector2(x, target.anchoredPosition.y), endValue, duration);

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration) =>
            To(() => target.anchoredPosition.y, y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y), endValue, duration);

        public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
            To(() => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue, duration);

        private static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration) =>
            DOTween.Add(new Tweener(() => new Vector3(getter(), 0, 0), v => setter(v.x), new Vector3(endValue, 0, 0), duration));
    }
}
