// Replaces DOTween: tweens of float, Vector3 and Color values, driven by one hidden object's Update.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    using DG.Tweening.Core;

    public delegate void TweenCallback();

    /// <summary>
    /// Only these ten eases exist here, while DOTween's Ease has more, Linear among them, so code
    /// that names one of those will not build against this stub.
    /// </summary>
    public enum Ease { Unset, InOutQuad, InOutCubic, InOutQuart, InOutQuint, InOutExpo, OutCubic, OutExpo, OutBack, OutBounce }

    public class Tween
    {
        internal float duration, elapsed;
        internal Ease ease;
        internal TweenCallback onUpdate, onComplete;
        internal bool started, ended;

        internal Action begin, end;
        internal Action<float> apply;

        /// <summary>One frame; true once the tween has ended.</summary>
        internal bool Step(float dt)
        {
            try
            {
                if (!started) { started = true; begin(); }
                elapsed += dt;
                if (elapsed >= duration - 1e-6f) { Finish(); return true; }
                apply(Eases.Evaluate(ease, elapsed / duration));
                onUpdate?.Invoke();
            }
            catch (Exception e)
            {
                ended = true;
                Console.Error.WriteLine(e);
            }
            return ended;
        }

        internal void Finish()
        {
            ended = true;
            end();
            onUpdate?.Invoke();
            onComplete?.Invoke();
        }
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float start = 0;
            return Add(() => start = getter(), f => setter(start + (endValue - start) * f), () => setter(endValue), duration);
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            return Add(() => start = getter(), f => setter(start + (endValue - start) * f), () => setter(endValue), duration);
        }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            Color s = default;
            return Add(() => s = getter(), f => setter(new Color(s.r + (endValue.r - s.r) * f, s.g + (endValue.g - s.g) * f,
                s.b + (endValue.b - s.b) * f, s.a + (endValue.a - s.a) * f)), () => setter(endValue), duration);
        }

        static Tweener Add(Action begin, Action<float> apply, Action end, float duration)
        {
            Tweener t = new Tweener { begin = begin, apply = apply, end = end, duration = duration };
            TweenDriver.Instance.tweens.Add(t);
            return t;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class TweenExtensions
    {
        /// <summary>Does nothing on null or on an ended tween; complete sends it to its end first.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || t.ended) return;
            if (complete)
            {
                try { t.Finish(); }
                catch (Exception e) { Console.Error.WriteLine(e); }
            }
            t.ended = true;
        }
    }

    /// <summary>The hidden object's script that runs every tween once a frame.</summary>
    class TweenDriver : MonoBehaviour
    {
        static TweenDriver instance;
        internal readonly List<Tween> tweens = new List<Tween>();

        internal static TweenDriver Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject go = new GameObject("[DOTween]");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<TweenDriver>();
                }
                return instance;
            }
        }

        void Update()
        {
            foreach (Tween t in tweens.ToArray())
                if (t.ended || t.Step(Time.deltaTime)) tweens.Remove(t);
        }
    }
}
