// Stand-in for DOTween (DG.Tweening): tweens, sequences and paths that move their values frame by
// frame in the stand-in engine's loop. Every tween runs linearly.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public enum PathType
    {
        CatmullRom
    }

    public abstract class Tween
    {
        internal float m_Duration;
        internal int m_Loops = 1;
        internal LoopType m_LoopType;
        internal TweenCallback m_OnComplete;
        internal bool m_Nested;
        private float m_Elapsed;
        private bool m_Killed;

        protected Tween()
        {
            PlayerLoop.AddTicker(Advance);
        }

        // Sets the values at t, from 0 to 1 of one loop.
        internal abstract void Apply(float t);

        public void Kill(bool complete = false)
        {
            if (!m_Killed)
            {
                m_Killed = true;
                // In this stub Kill(true) only runs the callback, unlike DOTween's Kill(true),
                // which first completes the tween and moves its target to the end values.
                if (complete && m_OnComplete != null)
                {
                    m_OnComplete();
                }
            }
        }

        private bool Advance(float deltaTime)
        {
            if (m_Killed || m_Nested)
            {
                return false;
            }
            m_Elapsed += deltaTime;
            float total = m_Duration * m_Loops;
            float elapsed = Math.Min(m_Elapsed, total);
            int loop = m_Duration > 0 ? Math.Min((int)(elapsed / m_Duration), m_Loops - 1) : 0;
            float t = m_Duration > 0 ? elapsed / m_Duration - loop : 1f;
            if (m_LoopType == LoopType.Yoyo && loop % 2 == 1)
            {
                t = 1f - t;
            }
            Apply(t);
            if (m_Elapsed >= total)
            {
                Kill(true);
                return false;
            }
            return true;
        }
    }

    public class Tweener : Tween
    {
        private Action<float> m_Apply;

        internal Tweener(float duration, Action<float> apply)
        {
            m_Duration = duration;
            m_Apply = apply;
        }

        internal override void Apply(float t)
        {
            m_Apply(t);
        }
    }

    public class Sequence : Tween
    {
        private List<Tween> m_Tweens = new List<Tween>();

        // The tween plays after the ones before it, as part of the sequence only.
        public Sequence Append(Tween tween)
        {
            tween.m_Nested = true;
            m_Tweens.Add(tween);
            m_Duration += tween.m_Duration;
            return this;
        }

        internal override void Apply(float t)
        {
            float time = t * m_Duration;
            float start = 0f;
            foreach (Tween tween in m_Tweens)
            {
                if (time >= start)
                {
                    tween.Apply(tween.m_Duration > 0 ? Math.Min(1f, (time - start) / tween.m_Duration) : 1f);
                }
                start += tween.m_Duration;
            }
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence()
        {
            return new Sequence();
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetLoops<T>(this T tween, int loops) where T : Tween
        {
            return SetLoops(tween, loops, LoopType.Restart);
        }

        public static T SetLoops<T>(this T tween, int loops, LoopType loopType) where T : Tween
        {
            // A loop count of -1 gives a negative total here, so the tween ends on its first
            // frame, unlike DOTween, where -1 loops forever.
            tween.m_Loops = loops;
            tween.m_LoopType = loopType;
            return tween;
        }

        /// <summary>
        /// The ease argument is dropped here, unlike DOTween, which shapes progress by the ease and
        /// uses OutQuad when none is set.
        /// </summary>
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            return tween;
        }

        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.m_OnComplete = action;
            return tween;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        // The start value is read when the tween first plays.
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            bool started = false;
            Vector3 from = Vector3.zero;
            return new Tweener(duration, (float t) =>
            {
                if (!started)
                {
                    from = target.localScale;
                    started = true;
                }
                target.localScale = from + (endValue - from) * t;
            });
        }

        /// <summary>
        /// Moves from the current local position through each point on a Catmull-Rom curve, each
        /// stretch taking an equal share of the duration.
        /// </summary>
        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType)
        {
            Vector3[] points = null;
            return new Tweener(duration, (float t) =>
            {
                if (points == null)
                {
                    points = new Vector3[path.Length + 1];
                    points[0] = target.localPosition;
                    Array.Copy(path, 0, points, 1, path.Length);
                }
                int last = points.Length - 1;
                int i = Math.Min((int)(t * last), last - 1);
                float u = t * last - i;
                Vector3 p0 = points[Math.Max(i - 1, 0)];
                Vector3 p1 = points[i];
                Vector3 p2 = points[i + 1];
                Vector3 p3 = points[Math.Min(i + 2, last)];
                target.localPosition = (p1 * 2f + (p2 - p0) * u + (p0 * 2f - p1 * 5f + p2 * 4f - p3) * (u * u) + (p1 * 3f - p0 - p2 * 3f + p3) * (u * u * u)) * 0.5f;
            });
        }
    }
}
