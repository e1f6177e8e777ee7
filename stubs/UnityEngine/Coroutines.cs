// Stand-in for Unity's coroutines, yield instructions and Invoke scheduling (engine, not rebuilt).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string method;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int waitKind, yieldFrame;
        internal double waitTime;
        internal Coroutine waitFor;
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Unlike Unity, which reports real loading progress, this stub always reports the
        /// operation as finished, and allowSceneActivation has no effect.
        /// </summary>
        public bool isDone => true;
        public float progress => 1f;
        public bool allowSceneActivation { get; set; } = true;
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        double until = -1;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (until < 0) until = Time.realD + waitTime;
                bool wait = Time.realD + 1e-6 < until;
                if (!wait) until = -1;
                return wait;
            }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    internal static class Scheduler
    {
        const int NextFrame = 0, Seconds = 1, EndOfFrame = 2, OtherCoroutine = 3;
        static readonly List<Coroutine> running = new List<Coroutine>();

        sealed class Pending { public MonoBehaviour owner; public string name; public double due; public float rate; public int frame; }
        static readonly List<Pending> invokes = new List<Pending>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null)
            {
                Debug.LogError("Coroutine couldn't be started because the routine is null.");
                return null;
            }
            if (owner.gameObject == null || !owner.gameObject.activeInHierarchy || owner.destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, root = routine, method = method };
            c.stack.Push(routine);
            running.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool more;
                // Unlike Unity, which logs an exception thrown inside a coroutine and stops only
                // that coroutine, this stub ends the coroutine and rethrows to whoever advanced
                // it.
                try { more = top.MoveNext(); }
                catch { Finish(c); throw; }
                if (c.done) return;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { Finish(c); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.yieldFrame = Time.frameCount;
                switch (y)
                {
                    case WaitForSeconds w: c.waitKind = Seconds; c.waitTime = Time.timeD + w.seconds; break;
                    case WaitForEndOfFrame _:
                        c.waitKind = EndOfFrame;
                        c.yieldFrame = World.inFrame && !World.endOfFramePhase ? Time.frameCount - 1 : Time.frameCount;
                        break;
                    case Coroutine other when !other.done: c.waitKind = OtherCoroutine; c.waitFor = other; break;
                    // WaitForFixedUpdate falls into this default and resumes on the next frame,
                    // whereas Unity resumes it after the next FixedUpdate step.
                    default: c.waitKind = NextFrame; break;
                }
                return;
            }
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            running.Remove(c);
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            if (c.waitKind == EndOfFrame) return endOfFrame && Time.frameCount > c.yieldFrame;
            if (endOfFrame || Time.frameCount <= c.yieldFrame) return false;
            switch (c.waitKind)
            {
                case Seconds: return Time.timeD + 1e-6 >= c.waitTime;
                case OtherCoroutine: return c.waitFor.done;
                default: return true;
            }
        }

        internal static void Resume(bool endOfFrame)
        {
            foreach (var c in running.ToArray())
            {
                if (c.done) continue;
                if (!Object.Alive(c.owner)) { Finish(c); continue; }
                if (Ready(c, endOfFrame)) Advance(c);
            }
        }

        internal static void Stop(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (var c in running.ToArray())
                if (ReferenceEquals(c.owner, owner) && match(c)) Finish(c);
        }

        internal static void AddInvoke(MonoBehaviour owner, string name, float time, float rate) =>
            invokes.Add(new Pending { owner = owner, name = name, due = Time.timeD + time, rate = rate, frame = Time.frameCount });

        internal static void CancelInvokes(MonoBehaviour owner, string name) =>
            invokes.RemoveAll(p => ReferenceEquals(p.owner, owner) && (name == null || p.name == name));

        internal static bool IsInvoking(MonoBehaviour owner, string name) =>
            invokes.Any(p => ReferenceEquals(p.owner, owner) && p.name == name);

        internal static void RunInvokes()
        {
            foreach (var p in invokes.ToArray())
            {
                if (!invokes.Contains(p)) continue;
                if (!Object.Alive(p.owner)) { invokes.Remove(p); continue; }
                if (Time.frameCount <= p.frame || Time.timeD + 1e-6 < p.due) continue;
                if (p.rate > 0f) p.due += p.rate;
                else invokes.Remove(p);
                if (!World.HasMethod(p.owner, p.name))
                    Debug.LogError("Trying to Invoke method: " + p.owner.GetType().Name + "." + p.name + " couldn't be called.");
                else World.Call(p.owner, p.name);
            }
        }

        internal static void Clear()
        {
            foreach (var c in running) c.done = true;
            running.Clear();
            invokes.Clear();
        }
    }
}
