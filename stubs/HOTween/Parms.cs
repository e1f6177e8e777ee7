// Stand-in for HOTween (outside tween library): parameter builders, delegates, events and enums.
using System.Collections.Generic;

namespace Holoville.HOTween
{
    public enum EaseType
    {
        Linear,
        EaseInSine, EaseOutSine, EaseInOutSine,
        EaseInQuad, EaseOutQuad, EaseInOutQuad,
        EaseInCubic, EaseOutCubic, EaseInOutCubic,
        EaseInQuart, EaseOutQuart, EaseInOutQuart,
        EaseInQuint, EaseOutQuint, EaseInOutQuint,
        EaseInExpo, EaseOutExpo, EaseInOutExpo,
        EaseInCirc, EaseOutCirc, EaseInOutCirc,
        EaseInElastic, EaseOutElastic, EaseInOutElastic,
        EaseInBack, EaseOutBack, EaseInOutBack,
        EaseInBounce, EaseOutBounce, EaseInOutBounce,
    }

    public enum LoopType { Restart, Yoyo, Incremental }

    // The game names both Curve and Curved; they are the same path shape here.
    public enum PathType { Linear, Curved, Curve = Curved }

    public class TweenDelegate
    {
        public delegate void TweenCallback();
        public delegate void TweenCallbackWParms(TweenEvent p_callbackData);
    }

    public class TweenEvent
    {
        public ABSTweenComponent tween { get; }
        public object[] parms { get; }
        internal TweenEvent(ABSTweenComponent tween, object[] parms) { this.tween = tween; this.parms = parms; }
    }

    // What TweenParms and SequenceParms share: id and callbacks.
    public abstract class ABSTweenComponentParms
    {
        internal object id;
        internal System.Action<ABSTweenComponent> onStart, onUpdate, onComplete;

        internal static System.Action<ABSTweenComponent> Wrap(TweenDelegate.TweenCallback cb) =>
            cb == null ? null : (System.Action<ABSTweenComponent>)(t => cb());
        internal static System.Action<ABSTweenComponent> Wrap(TweenDelegate.TweenCallbackWParms cb, object[] parms) =>
            cb == null ? null : (System.Action<ABSTweenComponent>)(t => cb(new TweenEvent(t, parms)));
    }

    // Callbacks here take no event: the game passes them as `delegate { ... }`, which would be
    // ambiguous beside a TweenCallbackWParms overload.
    public class TweenParms : ABSTweenComponentParms
    {
        internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
        internal EaseType ease = EaseType.EaseOutQuad;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;

        // endValue is a value of the property's type or a plug-in such as PlugVector3Path.
        public TweenParms Prop(string p_propName, object p_endVal) { props.Add(new KeyValuePair<string, object>(p_propName, p_endVal)); return this; }
        public TweenParms Ease(EaseType p_easeType) { ease = p_easeType; return this; }
        public TweenParms Delay(float p_delay) { delay = p_delay; return this; }
        public TweenParms Id(object p_id) { id = p_id; return this; }
        public TweenParms Loops(int p_loops) { loops = p_loops; return this; }
        public TweenParms Loops(int p_loops, LoopType p_loopType) { loops = p_loops; loopType = p_loopType; return this; }
        public TweenParms OnStart(TweenDelegate.TweenCallback cb) { onStart = Wrap(cb); return this; }
        public TweenParms OnUpdate(TweenDelegate.TweenCallback cb) { onUpdate = Wrap(cb); return this; }
        public TweenParms OnComplete(TweenDelegate.TweenCallback cb) { onComplete = Wrap(cb); return this; }
    }

    // OnComplete takes either callback kind; a parameterless `delegate { ... }` would be ambiguous here, the game passes lambdas.
    public class SequenceParms : ABSTweenComponentParms
    {
        public SequenceParms Id(object p_id) { id = p_id; return this; }
        public SequenceParms OnStart(TweenDelegate.TweenCallback cb) { onStart = Wrap(cb); return this; }
        public SequenceParms OnComplete(TweenDelegate.TweenCallback cb) { onComplete = Wrap(cb); return this; }
        public SequenceParms OnComplete(TweenDelegate.TweenCallbackWParms cb, params object[] parms) { onComplete = Wrap(cb, parms); return this; }
    }
}
