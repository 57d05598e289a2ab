// Replacement for the DOTween library (DG.Tweening): the tween manager, its settings and chaining extensions.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        internal static readonly List<Tween> s_tweens = new List<Tween>();
        static DOTweenComponent s_component;

        public static bool useSafeMode = true;

        public static Sequence Sequence()
        {
            Sequence s = new Sequence();
            Add(s);
            return s;
        }

        internal static T Add<T>(T t) where T : Tween
        {
            if (s_component == null)
            {
                GameObject go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                s_component = go.AddComponent<DOTweenComponent>();
            }
            s_tweens.Add(t);
            return t;
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            int count = 0;
            foreach (Tween t in s_tweens.ToArray())
            {
                if (t.m_active && (Equals(t.target, targetOrId) || Equals(t.id, targetOrId)))
                {
                    t.Kill(complete);
                    count++;
                }
            }
            return count;
        }

        internal static void Update(float dt)
        {
            foreach (Tween t in s_tweens.ToArray())
            {
                if (!t.m_active)
                {
                    continue;
                }
                if (useSafeMode && t.TargetDestroyed)
                {
                    Tween.Kill(t);
                    continue;
                }
                try
                {
                    t.Update(dt);
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                    Tween.Kill(t);
                }
            }
        }

        internal static void Clear()
        {
            foreach (Tween t in s_tweens)
            {
                t.m_active = false;
            }
            s_tweens.Clear();
            s_component = null;
        }
    }

    internal sealed class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            DOTween.Update(Time.deltaTime);
        }

        void OnDestroy()
        {
            DOTween.Clear();
        }
    }

    public sealed class WaitForCompletion : CustomYieldInstruction
    {
        readonly Tween m_tween;

        internal WaitForCompletion(Tween tween)
        {
            m_tween = tween;
        }

        public override bool keepWaiting
        {
            get { return m_tween.m_active && !m_tween.m_complete; }
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// DOTween returns a null or killed tween unchanged from these setters. This stub has no
        /// such check, so a null tween throws here.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.m_ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.m_loops = loops == 0 ? 1 : loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.m_loopType = loopType;
            return SetLoops(t, loops);
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.m_delay = delay;
            return t;
        }

        public static T SetRelative<T>(this T t) where T : Tween
        {
            t.m_relative = true;
            return t;
        }

        public static T SetId<T>(this T t, object id) where T : Tween
        {
            t.id = id;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.m_onComplete = action;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t.m_onStart = action;
            return t;
        }

    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.m_active)
            {
                return;
            }
            if (complete && !t.m_complete)
            {
                t.Goto(t.FullDuration);
            }
            Tween.Kill(t);
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null)
            {
                t.m_playing = false;
            }
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && t.m_active)
            {
                t.m_playing = true;
            }
            return t;
        }

        public static CustomYieldInstruction WaitForCompletion(this Tween t)
        {
            return t == null ? null : new WaitForCompletion(t);
        }
    }
}
