// Replacement for the DOTween library (DG.Tweening): tweens and sequences, updated once per engine frame by a
// hidden "[DOTween]" object. Written from the game's calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only a subset of DOTween's eases is defined; DOTween also has, for example, OutCubic and
    /// InOutQuad.
    /// </summary>
    public enum Ease
    {
        Linear,
        InSine,
        OutSine,
        InOutSine,
        InQuad,
        OutQuad,
        InCubic,
        InQuart,
        OutQuart,
        InCirc,
        InBack,
        OutBack,
        InOutBack
    }

    /// <summary>
    /// DOTween also offers an Incremental loop type, which this stub lacks.
    /// </summary>
    public enum LoopType
    {
        Restart,
        Yoyo
    }

    /// <summary>
    /// DOTween also has WorldAxisAdd, which this stub lacks.
    /// </summary>
    public enum RotateMode
    {
        Fast,
        FastBeyond360,
        LocalAxisAdd
    }

    public abstract class Tween
    {
        public object id;
        public object target;

        internal Ease m_ease = Ease.OutQuad;
        internal int m_loops = 1;
        internal LoopType m_loopType;
        internal float m_delay;
        internal float m_delayElapsed;
        internal bool m_relative;
        internal bool m_started;
        internal bool m_active = true;
        internal bool m_playing = true;
        internal bool m_complete;
        internal bool m_nested;
        internal float m_position;
        internal TweenCallback m_onComplete;
        internal TweenCallback m_onStart;

        internal abstract float Duration { get; }

        internal float FullDuration
        {
            get { return m_loops < 0 ? float.PositiveInfinity : Duration * m_loops; }
        }

        public bool active
        {
            get { return m_active; }
        }

        internal abstract void Startup();

        internal abstract void Evaluate(float cyclePosition, int cycle, bool restart);

        internal void Begin()
        {
            if (m_started)
            {
                return;
            }
            m_started = true;
            Startup();
            if (m_onStart != null)
            {
                m_onStart();
            }
        }

        internal void Goto(float position)
        {
            Begin();
            float duration = Duration;
            float full = FullDuration;
            position = Mathf.Max(0f, position);
            if (position >= full)
            {
                position = full;
            }
            int previousCycle = duration > 0f ? (int)(m_position / duration) : 0;
            m_position = position;
            int cycle;
            float local;
            if (duration <= 0f)
            {
                cycle = 0;
                local = 0f;
            }
            else if (position >= full)
            {
                cycle = m_loops - 1;
                local = duration;
            }
            else
            {
                cycle = (int)(position / duration);
                local = position - cycle * duration;
            }
            for (int c = previousCycle; c < cycle; c++)
            {
                Evaluate(Direction(c, duration), c, false);
                Evaluate(Direction(c + 1, 0f), c + 1, true);
            }
            Evaluate(m_loopType == LoopType.Yoyo && cycle % 2 == 1 ? duration - local : local, cycle, false);
            if (position >= full && !m_complete)
            {
                m_complete = true;
                if (m_onComplete != null)
                {
                    m_onComplete();
                }
            }
        }

        float Direction(int cycle, float local)
        {
            return m_loopType == LoopType.Yoyo && cycle % 2 == 1 ? Duration - local : local;
        }

        internal float EaseTime(float position, float duration)
        {
            return duration <= 0f ? 1f : Duration * EaseFunctions.Evaluate(m_ease, position / duration);
        }

        internal void Update(float dt)
        {
            if (!m_playing || !m_active)
            {
                return;
            }
            if (m_delayElapsed < m_delay)
            {
                m_delayElapsed += dt;
                if (m_delayElapsed < m_delay)
                {
                    return;
                }
                dt = m_delayElapsed - m_delay;
            }
            Goto(m_started ? m_position + dt : dt);
            if (m_complete)
            {
                Kill(this);
            }
        }

        internal static void Kill(Tween t)
        {
            t.m_active = false;
            t.m_playing = false;
            DOTween.s_tweens.Remove(t);
        }

        internal bool TargetDestroyed
        {
            get
            {
                UnityEngine.Object o = target as UnityEngine.Object;
                return !ReferenceEquals(o, null) && o == null;
            }
        }
    }

    public abstract class Tweener : Tween
    {
    }

    internal sealed class Tweener<T> : Tweener
    {
        readonly Func<T> m_getter;
        readonly Action<T> m_setter;
        readonly Func<T, T, float, T> m_lerp;
        readonly Func<T, T, T> m_add;
        readonly float m_duration;
        T m_start;
        T m_end;

        internal Tweener(object target, Func<T> getter, Action<T> setter, T end, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            this.target = target;
            m_getter = getter;
            m_setter = setter;
            m_end = end;
            m_duration = duration;
            m_lerp = lerp;
            m_add = add;
        }

        internal override float Duration
        {
            get { return m_duration; }
        }

        internal override void Startup()
        {
            m_start = m_getter();
            if (m_relative && m_add != null)
            {
                m_end = m_add(m_start, m_end);
            }
        }

        internal override void Evaluate(float cyclePosition, int cycle, bool restart)
        {
            float t = m_duration <= 0f ? 1f : EaseFunctions.Evaluate(m_ease, cyclePosition / m_duration);
            m_setter(m_lerp(m_start, m_end, t));
        }
    }

    public sealed class Sequence : Tween
    {
        sealed class Entry
        {
            public float time;
            public Tween tween;
            public TweenCallback callback;
        }

        readonly List<Entry> m_entries = new List<Entry>();
        float m_duration;
        float m_lastAppend;
        float m_previous = -1f;

        internal Sequence()
        {
            m_ease = Ease.Linear;
        }

        internal override float Duration
        {
            get { return m_duration; }
        }

        public Sequence Append(Tween t)
        {
            return Insert(m_duration, t);
        }

        public Sequence Join(Tween t)
        {
            return Insert(m_lastAppend, t);
        }

        public Sequence Insert(float atPosition, Tween t)
        {
            if (t == null)
            {
                return this;
            }
            DOTween.s_tweens.Remove(t);
            t.m_nested = true;
            m_lastAppend = atPosition;
            m_entries.Add(new Entry { time = atPosition, tween = t });
            m_duration = Mathf.Max(m_duration, atPosition + t.m_delay + t.FullDuration);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            m_lastAppend = m_duration;
            m_duration += interval;
            return this;
        }

        public Sequence PrependInterval(float interval)
        {
            Shift(interval);
            return this;
        }

        void Shift(float by)
        {
            foreach (Entry e in m_entries)
            {
                e.time += by;
            }
            m_duration += by;
            m_lastAppend += by;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            return InsertCallback(m_duration, callback);
        }

        public Sequence InsertCallback(float atPosition, TweenCallback callback)
        {
            m_entries.Add(new Entry { time = atPosition, callback = callback });
            m_duration = Mathf.Max(m_duration, atPosition);
            return this;
        }

        internal override void Startup()
        {
        }

        internal override void Evaluate(float cyclePosition, int cycle, bool restart)
        {
            if (restart && m_loopType != LoopType.Yoyo)
            {
                m_previous = -1f;
            }
            float local = EaseTime(cyclePosition, m_duration);
            bool forward = local >= m_previous;
            foreach (Entry e in m_entries.ToArray())
            {
                if (!m_active && !m_complete)
                {
                    return;
                }
                if (e.callback != null)
                {
                    if (forward && e.time > m_previous && e.time <= local)
                    {
                        e.callback();
                    }
                    continue;
                }
                Tween t = e.tween;
                float start = e.time + t.m_delay;
                if (local < start && !t.m_started)
                {
                    continue;
                }
                float inner = Mathf.Clamp(local - start, 0f, t.FullDuration);
                if (t.m_started && inner == t.m_position && !restart)
                {
                    continue;
                }
                if (restart || (!forward && t.m_complete))
                {
                    t.m_complete = false;
                }
                t.Goto(inner);
            }
            m_previous = local;
        }
    }

    internal static class EaseFunctions
    {
        const float Overshoot = 1.70158f;

        internal static float Evaluate(Ease ease, float t)
        {
            t = Mathf.Clamp01(t);
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InSine:
                    return 1f - Mathf.Cos(t * Mathf.PI / 2f);
                case Ease.OutSine:
                    return Mathf.Sin(t * Mathf.PI / 2f);
                case Ease.InOutSine:
                    return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1f);
                case Ease.InQuad:
                    return t * t;
                case Ease.InCubic:
                    return t * t * t;
                case Ease.InQuart:
                    return t * t * t * t;
                case Ease.OutQuart:
                    return 1f - Mathf.Pow(1f - t, 4f);
                case Ease.InCirc:
                    return 1f - Mathf.Sqrt(1f - t * t);
                case Ease.InBack:
                    return t * t * ((Overshoot + 1f) * t - Overshoot);
                case Ease.OutBack:
                    t -= 1f;
                    return t * t * ((Overshoot + 1f) * t + Overshoot) + 1f;
                case Ease.InOutBack:
                    float s = Overshoot * 1.525f;
                    return t < 0.5f
                        ? (4f * t * t * ((s + 1f) * 2f * t - s)) / 2f
                        : ((2f * t - 2f) * (2f * t - 2f) * ((s + 1f) * (2f * t - 2f) + s) + 2f) / 2f;
                default:
                    return 1f - (1f - t) * (1f - t);
            }
        }
    }
}
