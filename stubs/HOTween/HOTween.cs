// Stand-in for HOTween (outside tween library): tweens advance with the host's frames through a hidden driver object.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Holoville.HOTween
{
    public static class HOTween
    {
        static readonly List<ABSTweenComponent> live = new List<ABSTweenComponent>();
        static HOTweenDriver driver;

        // Plays at once: the first frame after this advances it.
        public static Tweener To(object p_target, float p_duration, TweenParms p_parms)
        {
            var t = new Tweener(p_target, p_duration, p_parms ?? new TweenParms());
            t.Play();
            return t;
        }

        public static Tweener To(object p_target, float p_duration, string p_propName, object p_endVal) =>
            To(p_target, p_duration, new TweenParms().Prop(p_propName, p_endVal));

        // Finishes every tween and sequence with that id (or, for a non-string, on that target) at once.
        public static int Complete(object p_id)
        {
            int n = 0;
            foreach (var t in live.ToArray())
            {
                if (t.isComplete || t.destroyed) continue;
                bool match = Equals(t.id, p_id) || (!(p_id is string) && t is Tweener tw && ReferenceEquals(tw.Target, p_id));
                if (!match) continue;
                t.Complete();
                n++;
            }
            live.RemoveAll(x => x.isComplete || x.destroyed);
            return n;
        }

        internal static void Register(ABSTweenComponent t)
        {
            EnsureDriver();
            if (!live.Contains(t)) live.Add(t);
        }

        internal static void Unregister(ABSTweenComponent t) => live.Remove(t);

        static void EnsureDriver()
        {
            if (driver != null && Host.Roots.Contains(driver.gameObject)) return;
            live.Clear(); // the world was reset: its tweens went with it
            var go = new GameObject("[HOTween]");
            UnityEngine.Object.DontDestroyOnLoad(go);
            driver = go.AddComponent<HOTweenDriver>();
        }

        internal static void Step(HOTweenDriver from, float dt)
        {
            if (from != driver) return;
            foreach (var t in live.ToArray())
                if (t.playing && !t.owned && !t.isComplete && !t.destroyed) t.Goto(t.time + dt);
            live.RemoveAll(x => x.isComplete || x.destroyed);
        }

        internal static void Forget(HOTweenDriver gone)
        {
            if (gone != driver) return;
            live.Clear();
            driver = null;
        }
    }

    internal sealed class HOTweenDriver : MonoBehaviour
    {
        /// <summary>
        /// Tweens advance only in Update, by the scaled Time.deltaTime; HOTween can also update
        /// tweens in LateUpdate, in FixedUpdate or independently of the time scale, which this stub
        /// does not offer.
        /// </summary>
        void Update() => HOTween.Step(this, Time.deltaTime);
        void OnDestroy() => HOTween.Forget(this);
    }

    internal static class Easing
    {
        const float C1 = 1.70158f, C2 = C1 * 1.525f, C3 = C1 + 1f;
        const double PI = Math.PI;

        static float In(float t, int n) => (float)Math.Pow(t, n);
        static float Out(float t, int n) => 1f - (float)Math.Pow(1 - t, n);
        static float InOut(float t, int n) => t < 0.5f ? (float)(Math.Pow(2, n - 1) * Math.Pow(t, n)) : 1f - (float)Math.Pow(-2 * t + 2, n) / 2f;

        static float BounceOut(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1 / d) return n * t * t;
            if (t < 2 / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
            if (t < 2.5 / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
            t -= 2.625f / d; return n * t * t + 0.984375f;
        }

        static float ElasticOut(float t) =>
            t <= 0 ? 0 : t >= 1 ? 1 : (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * (2 * PI / 3)) + 1);

        public static float Apply(EaseType e, float t)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            switch (e)
            {
                case EaseType.EaseInSine: return 1f - (float)Math.Cos(t * PI / 2);
                case EaseType.EaseOutSine: return (float)Math.Sin(t * PI / 2);
                case EaseType.EaseInOutSine: return -(float)(Math.Cos(PI * t) - 1) / 2f;
                case EaseType.EaseInQuad: return In(t, 2);
                case EaseType.EaseOutQuad: return Out(t, 2);
                case EaseType.EaseInOutQuad: return InOut(t, 2);
                case EaseType.EaseInCubic: return In(t, 3);
                case EaseType.EaseOutCubic: return Out(t, 3);
                case EaseType.EaseInOutCubic: return InOut(t, 3);
                case EaseType.EaseInQuart: return In(t, 4);
                case EaseType.EaseOutQuart: return Out(t, 4);
                case EaseType.EaseInOutQuart: return InOut(t, 4);
                case EaseType.EaseInQuint: return In(t, 5);
                case EaseType.EaseOutQuint: return Out(t, 5);
                case EaseType.EaseInOutQuint: return InOut(t, 5);
                case EaseType.EaseInExpo: return (float)Math.Pow(2, 10 * t - 10);
                case EaseType.EaseOutExpo: return 1f - (float)Math.Pow(2, -10 * t);
                case EaseType.EaseInOutExpo: return t < 0.5f ? (float)Math.Pow(2, 20 * t - 10) / 2f : (2f - (float)Math.Pow(2, -20 * t + 10)) / 2f;
                case EaseType.EaseInCirc: return 1f - (float)Math.Sqrt(1 - t * t);
                case EaseType.EaseOutCirc: return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
                case EaseType.EaseInOutCirc: return t < 0.5f ? (1f - (float)Math.Sqrt(1 - 4 * t * t)) / 2f : ((float)Math.Sqrt(1 - Math.Pow(-2 * t + 2, 2)) + 1f) / 2f;
                // Back and elastic eases use fixed shapes here (overshoot C1, no amplitude or
                // period), and TweenParms.Ease takes no extra values; HOTween's Ease overloads let
                // the caller set overshoot, amplitude and period.
                case EaseType.EaseInBack: return C3 * t * t * t - C1 * t * t;
                case EaseType.EaseOutBack: return 1f + C3 * (float)Math.Pow(t - 1, 3) + C1 * (float)Math.Pow(t - 1, 2);
                case EaseType.EaseInOutBack:
                    return t < 0.5f
                        ? (float)(Math.Pow(2 * t, 2) * ((C2 + 1) * 2 * t - C2)) / 2f
                        : (float)(Math.Pow(2 * t - 2, 2) * ((C2 + 1) * (t * 2 - 2) + C2) + 2) / 2f;
                case EaseType.EaseInElastic: return 1f - ElasticOut(1f - t);
                case EaseType.EaseOutElastic: return ElasticOut(t);
                case EaseType.EaseInOutElastic: return t < 0.5f ? (1f - ElasticOut(1f - 2 * t)) / 2f : (1f + ElasticOut(2 * t - 1)) / 2f;
                case EaseType.EaseInBounce: return 1f - BounceOut(1f - t);
                case EaseType.EaseOutBounce: return BounceOut(t);
                case EaseType.EaseInOutBounce: return t < 0.5f ? (1f - BounceOut(1f - 2 * t)) / 2f : (1f + BounceOut(2 * t - 1)) / 2f;
                default: return t;
            }
        }
    }
}
