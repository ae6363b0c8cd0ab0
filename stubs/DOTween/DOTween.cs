// Stand-in for DG.Tweening's DOTween, Tween/Tweener, Ease and the tween settings (DOTween library).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>
    /// Only three eases exist in this stub, while DOTween's Ease enum has many more. Tweens here
    /// also play once, with no delay or loops.
    /// </summary>
    public enum Ease { Linear, InCubic, OutQuad }

    public abstract class Tween
    {
        internal object target;
        internal float duration, elapsed;
        internal Ease ease = Ease.OutQuad; // DOTween's default ease
        internal bool started, active = true;
        /// <summary>
        /// Only OnUpdate and OnComplete exist in this stub; DOTween also offers callbacks such as
        /// OnStart and OnKill.
        /// </summary>
        internal TweenCallback onUpdate, onComplete;

        // Reads the start value on the first tick; then applies the eased fraction 0..1.
        internal abstract void Startup();
        internal abstract void Apply(float k);

        public void Kill(bool complete = false)
        {
            if (!active)
                return;
            if (complete)
                Finish();
            active = false;
        }

        internal void Advance(float dt)
        {
            if (!started)
            {
                started = true;
                Startup();
            }
            elapsed += dt;
            float p = duration <= 0f ? 1f : Math.Min(elapsed / duration, 1f);
            Apply(Evaluate(ease, p));
            DOTween.Call(onUpdate);
            if (p >= 1f && active)
            {
                active = false;
                DOTween.Call(onComplete);
            }
        }

        // Jumps to the end value and fires OnComplete.
        void Finish()
        {
            if (!started)
            {
                started = true;
                Startup();
            }
            Apply(1f);
            active = false;
            DOTween.Call(onComplete);
        }

        static float Evaluate(Ease e, float t)
        {
            switch (e)
            {
                case Ease.InCubic: return t * t * t;
                case Ease.OutQuad: return -t * (t - 2f);
                default: return t;
            }
        }
    }

    public class Tweener : Tween
    {
        readonly Action startup;
        readonly Action<float> apply;

        internal Tweener(object target, float duration, Action startup, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            this.apply = apply;
        }

        internal override void Startup() { startup?.Invoke(); }
        internal override void Apply(float k) { apply(k); }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static bool hooked;

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            int from = 0;
            return Add(new Tweener(null, duration, () => from = getter(),
                k => setter((int)Math.Round(from + (endValue - from) * (double)k))));
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float from = 0f;
            return Add(new Tweener(null, duration, () => from = getter(), k => setter(from + (endValue - from) * k)));
        }

        public static int KillAll(bool complete = false)
        {
            Tween[] all = tweens.ToArray();
            int n = 0;
            foreach (Tween t in all)
            {
                if (t.active)
                {
                    t.Kill(complete);
                    n++;
                }
            }
            tweens.RemoveAll(t => !t.active); // keeps tweens started by OnComplete meanwhile
            return n;
        }

        // Runs on Host.Reset: forget every tween and hook the frame afresh on the next one.
        internal static void ResetAll()
        {
            tweens.Clear();
            Host.AfterCoroutines -= Tick;
            hooked = false;
        }

        internal static Tweener Add(Tweener t)
        {
            if (!hooked)
            {
                Host.AfterCoroutines -= Tick;
                Host.AfterCoroutines += Tick;
                Host.Resetting -= ResetAll;
                Host.Resetting += ResetAll;
                hooked = true;
            }
            tweens.Add(t);
            return t;
        }

        // Once a frame, after coroutines: a tween whose target was destroyed is killed.
        static void Tick()
        {
            if (tweens.Count == 0)
                return;
            // This stub advances tweens by the scaled deltaTime after the frame's coroutines.
            // DOTween by default updates them in its own Update, which runs before coroutines
            // resume.
            float dt = Time.deltaTime;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active)
                    continue;
                if (t.target is UnityEngine.Object o && o == null)
                {
                    t.active = false;
                    continue;
                }
                try
                {
                    t.Advance(dt);
                }
                catch (Exception e)
                {
                    t.active = false;
                    Debug.LogError(e.ToString());
                }
            }
            tweens.RemoveAll(t => !t.active);
        }

        internal static void Call(TweenCallback callback)
        {
            if (callback == null)
                return;
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }
}
