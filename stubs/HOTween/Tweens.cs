// Stand-in for HOTween (outside tween library): tweens and sequences, moved to a time by their owner (the driver or a sequence).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Holoville.HOTween.Plugins;

namespace Holoville.HOTween
{
    public abstract class ABSTweenComponent
    {
        internal const double Eps = 1e-5;
        internal readonly ABSTweenComponentParms parms;
        internal double time;          // seconds played, delay included
        internal bool started, owned;  // owned: placed in a sequence, which drives it
        internal bool playing;

        internal ABSTweenComponent(ABSTweenComponentParms parms) { this.parms = parms; }

        public object id => parms.id;
        public bool isComplete { get; private set; }
        public bool isPaused => !playing;
        public bool destroyed { get; private set; }
        public abstract float duration { get; }
        public float elapsed => (float)time;

        // Total length, delay and loops included; infinite loops give PositiveInfinity.
        internal abstract double Span { get; }

        public void Play() { if (destroyed || owned) return; playing = true; HOTween.Register(this); }
        public void Pause() { playing = false; }
        public void Kill() { destroyed = true; playing = false; }
        public void Complete()
        {
            if (destroyed || isComplete) return;
            Goto(double.IsInfinity(Span) ? Math.Max(time, EndOfFirstRun) : Span, true);
        }

        internal virtual double EndOfFirstRun => Span;

        // Moves to local time t; fires callbacks passed on the way. Returns true once finished (or killed).
        internal bool Goto(double t, bool complete = false)
        {
            if (destroyed) return true;
            if (isComplete) return true;
            time = t;
            if (!Apply(t, complete)) { destroyed = true; return true; }
            if (isComplete || destroyed) return true; // a callback finished or killed it meanwhile
            if (!complete && t < Span - Eps) return false;
            isComplete = true;
            playing = false;
            parms.onComplete?.Invoke(this);
            return true;
        }

        // Sets the state for time t; false when the target is gone (the tween stops silently).
        internal abstract bool Apply(double t, bool complete);

        internal void Begin()
        {
            if (started) return;
            started = true;
            parms.onStart?.Invoke(this);
        }
    }

    public class Tweener : ABSTweenComponent
    {
        sealed class Prop
        {
            public string name;
            public object end;
            public PropertyInfo property;
            public FieldInfo fieldInfo;
            public object start;
            public Type Type => property != null ? property.PropertyType : fieldInfo.FieldType;
        }

        readonly object target;
        readonly float dur;
        readonly TweenParms tp;
        readonly List<Prop> props;

        internal Tweener(object target, float duration, TweenParms parms) : base(parms)
        {
            this.target = target;
            dur = Math.Max(0f, duration);
            tp = parms;
            props = parms.props.Select(p => new Prop { name = p.Key, end = p.Value }).ToList();
        }

        public override float duration => dur;
        internal override double Span => tp.delay + (tp.loops < 0 ? double.PositiveInfinity : (double)dur * Math.Max(1, tp.loops));
        internal override double EndOfFirstRun => tp.delay + dur;
        internal object Target => target;

        bool TargetGone => target == null || (target is UnityEngine.Object o && o == null);

        internal override bool Apply(double t, bool complete)
        {
            if (TargetGone) return false;
            if (t < tp.delay && !complete) return true;
            if (!started)
            {
                foreach (var p in props) Capture(p);
                props.RemoveAll(p => p.property == null && p.fieldInfo == null);
                Begin();
                if (TargetGone) return false;
            }
            double run = Math.Max(0, t - tp.delay);
            int loop = 0;
            double frac;
            if (complete || run >= Span - tp.delay - Eps)
            {
                loop = Math.Max(1, tp.loops < 0 ? 1 : tp.loops) - 1;
                frac = 1;
            }
            else if (dur <= 0) frac = 1;
            else
            {
                loop = (int)Math.Floor(run / dur);
                frac = (run - loop * dur) / dur;
            }
            // Only Yoyo reverses the odd loops; Incremental plays like Restart here, whereas
            // HOTween moves each new loop on by the whole change of the previous one.
            if (tp.loopType == LoopType.Yoyo && loop % 2 == 1) frac = 1 - frac;
            foreach (var p in props) Set(p, (float)frac);
            parms.onUpdate?.Invoke(this);
            return true;
        }

        void Capture(Prop p)
        {
            const BindingFlags any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (var k = target.GetType(); k != null && p.property == null && p.fieldInfo == null; k = k.BaseType)
            {
                p.property = k.GetProperty(p.name, any | BindingFlags.DeclaredOnly);
                if (p.property != null && (!p.property.CanRead || !p.property.CanWrite)) p.property = null;
                if (p.property == null) p.fieldInfo = k.GetField(p.name, any | BindingFlags.DeclaredOnly);
            }
            if (p.property == null && p.fieldInfo == null)
            {
                UnityEngine.Debug.LogWarning("HOTween: " + target.GetType().Name + " has no property or field \"" + p.name + "\" to tween");
                return;
            }
            p.start = p.property != null ? p.property.GetValue(target) : p.fieldInfo.GetValue(target);
            if (!(p.end is ABSTweenPlugin) && p.end != null && !p.Type.IsInstanceOfType(p.end))
            {
                try { p.end = Convert.ChangeType(p.end, p.Type); }
                catch (Exception) { UnityEngine.Debug.LogWarning("HOTween: can't tween " + p.name + " to " + p.end); p.property = null; p.fieldInfo = null; }
            }
        }

        void Set(Prop p, float frac)
        {
            object value;
            if (p.end is PlugVector3Path path) value = path.At((UnityEngine.Vector3)p.start, Easing.Apply(path.ease, frac), frac >= 1f);
            else value = frac >= 1f ? p.end : Lerp(p.start, p.end, Easing.Apply(tp.ease, frac));
            if (p.property != null) p.property.SetValue(target, value);
            else p.fieldInfo.SetValue(target, value);
        }

        static float L(float a, float b, float e) => a + (b - a) * e;

        static object Lerp(object a, object b, float e)
        {
            switch (b)
            {
                case float fb: return L((float)a, fb, e);
                case double db: return (double)a + (db - (double)a) * e;
                case int ib: return (int)Math.Round(L((int)a, ib, e));
                case UnityEngine.Vector2 vb: { var va = (UnityEngine.Vector2)a; return new UnityEngine.Vector2(L(va.x, vb.x, e), L(va.y, vb.y, e)); }
                case UnityEngine.Vector3 vb: { var va = (UnityEngine.Vector3)a; return new UnityEngine.Vector3(L(va.x, vb.x, e), L(va.y, vb.y, e), L(va.z, vb.z, e)); }
                case UnityEngine.Vector4 vb: { var va = (UnityEngine.Vector4)a; return new UnityEngine.Vector4(L(va.x, vb.x, e), L(va.y, vb.y, e), L(va.z, vb.z, e), L(va.w, vb.w, e)); }
                case UnityEngine.Color cb: { var ca = (UnityEngine.Color)a; return new UnityEngine.Color(L(ca.r, cb.r, e), L(ca.g, cb.g, e), L(ca.b, cb.b, e), L(ca.a, cb.a, e)); }
                // Types without a case here, such as Quaternion, Rect or string, keep the start
                // value until the eased value reaches 1 and then take the end value; HOTween
                // interpolates such types through its plug-ins.
                default: return e >= 1f ? b : a;
            }
        }
    }

    public class Sequence : ABSTweenComponent
    {
        sealed class Item
        {
            public double at;
            public ABSTweenComponent tween;
            public TweenDelegate.TweenCallback callback;
            public bool done;
        }

        readonly List<Item> items = new List<Item>();
        double length;

        public Sequence() : this(new SequenceParms()) { }
        public Sequence(SequenceParms p_parms) : base(p_parms ?? new SequenceParms()) { HOTween.Register(this); }

        public override float duration => (float)length;
        internal override double Span => length;

        public float Append(ABSTweenComponent p_twMember) => Insert((float)length, p_twMember);
        public float AppendInterval(float p_duration) { length += Math.Max(0f, p_duration); return (float)length; }
        public float AppendCallback(TweenDelegate.TweenCallback p_callback) => InsertCallback((float)length, p_callback);

        public float Insert(float p_time, ABSTweenComponent p_twMember)
        {
            if (p_twMember == null) return (float)length;
            p_twMember.owned = true;
            p_twMember.playing = false;
            HOTween.Unregister(p_twMember);
            Add(new Item { at = p_time, tween = p_twMember });
            length = Math.Max(length, p_time + p_twMember.Span);
            return (float)length;
        }

        public float InsertCallback(float p_time, TweenDelegate.TweenCallback p_callback)
        {
            Add(new Item { at = p_time, callback = p_callback });
            length = Math.Max(length, p_time);
            return (float)length;
        }

        // Kept ordered by start time, ties in the order they were added.
        void Add(Item item)
        {
            int i = items.Count;
            while (i > 0 && items[i - 1].at > item.at) i--;
            items.Insert(i, item);
        }

        internal override bool Apply(double t, bool complete)
        {
            Begin();
            foreach (var item in items.ToArray())
            {
                if (item.done || (!complete && item.at > t + Eps)) continue;
                if (item.callback != null)
                {
                    item.done = true;
                    item.callback();
                }
                else if (complete) { item.tween.Complete(); item.done = true; }
                else item.done = item.tween.Goto(t - item.at);
            }
            return true;
        }
    }
}
