// Stand-in for Unity's scene graph and player loop internals (engine, not rebuilt).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class World
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<(Object obj, double due)> timedDestroy = new List<(Object, double)>();
        internal static int suppress;
        internal static bool inFrame, endOfFramePhase;

        // ---- hierarchy walks ----

        internal static List<GameObject> Tree(GameObject go, bool includeInactive)
        {
            var list = new List<GameObject>();
            void Walk(GameObject g)
            {
                if (g.destroyed || (!includeInactive && !g.activeInHierarchy)) return;
                list.Add(g);
                foreach (var c in g.transform.children.ToArray()) Walk(c.gameObject);
            }
            Walk(go);
            return list;
        }

        internal static List<GameObject> ActiveObjects() => roots.ToArray().SelectMany(r => Tree(r, false)).ToList();

        static List<MonoBehaviour> Behaviours(IEnumerable<GameObject> objects) =>
            objects.SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray()).ToList();

        internal static List<Object> FindObjects(Type type, bool firstOnly)
        {
            var found = new List<Object>();
            foreach (var g in ActiveObjects())
            {
                if (type.IsInstanceOfType(g)) found.Add(g);
                found.AddRange(g.components.Where(c => !c.destroyed && type.IsInstanceOfType(c)));
                if (firstOnly && found.Count > 0) break;
            }
            return found;
        }

        // ---- lifecycle ----

        internal static void Sync(MonoBehaviour b)
        {
            if (suppress > 0 || b.destroyed || b.gameObject == null) return;
            var go = b.gameObject;
            if (go.activeInHierarchy && !b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            bool should = !b.destroyed && go.activeInHierarchy && b.enabledField;
            if (should && !b.running) { b.running = true; Call(b, "OnEnable"); }
            else if (!should && b.running) { b.running = false; Call(b, "OnDisable"); }
            if (!go.activeInHierarchy) Scheduler.Stop(b, c => true);
        }

        internal static void SyncTree(GameObject go)
        {
            if (suppress > 0 || go.destroyed) return;
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb) Sync(mb);
            foreach (var ch in go.transform.children.ToArray()) SyncTree(ch.gameObject);
        }

        internal static void EndSuppress()
        {
            if (--suppress > 0) return;
            foreach (var r in roots.ToArray()) SyncTree(r);
        }

        // ---- destruction ----

        internal static void Destroy(Object obj, float t)
        {
            // Outside a frame, a destroy with no delay happens at once in this stub. Unity always
            // defers destruction until after the current update loop.
            if (!Object.Alive(obj)) return;
            if (t > 0f) timedDestroy.Add((obj, Time.timeD + t));
            else if (!inFrame) DestroyNow(obj);
            else if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }

        static void FlushDestroys()
        {
            foreach (var td in timedDestroy.ToArray())
                if (Time.timeD + 1e-6 >= td.due) { timedDestroy.Remove(td); pendingDestroy.Add(td.obj); }
            while (pendingDestroy.Count > 0)
            {
                var batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (var o in batch) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj)) return;
            switch (obj)
            {
                case GameObject go: DestroyObject(go); break;
                case Transform t:
                    Debug.LogError("Can't destroy Transform component of '" + t.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                    break;
                case Component c:
                    if (c is MonoBehaviour mb) { Disable(mb); Retire(mb); }
                    c.gameObject?.components.Remove(c);
                    c.destroyed = true;
                    break;
                case ScriptableObject so:
                    Call(so, "OnDisable");
                    Call(so, "OnDestroy");
                    so.destroyed = true;
                    break;
                default: obj.destroyed = true; break;
            }
        }

        static void Disable(MonoBehaviour mb)
        {
            Scheduler.Stop(mb, c => true);
            Scheduler.CancelInvokes(mb, null);
            if (mb.running) { mb.running = false; Call(mb, "OnDisable"); }
        }

        static void Retire(MonoBehaviour mb)
        {
            if (mb.awoken) { mb.awoken = false; Call(mb, "OnDestroy"); }
        }

        static void DestroyObject(GameObject go)
        {
            if (go.destroying) return;
            var tree = Tree(go, true);
            foreach (var g in tree) g.destroying = true;
            Behaviours(tree).ForEach(Disable);
            Behaviours(tree).ForEach(Retire);
            var t = go.transform;
            if (t.parentT != null) t.parentT.children.Remove(t);
            else roots.Remove(go);
            foreach (var g in tree)
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
            Behaviours(tree).ForEach(Disable);
        }

        // ---- messages by name: any visibility, declared or inherited, taking no parameter or one ----

        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

        static MethodInfo[] Methods(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out var found)) return found;
            var list = new List<MethodInfo>();
            for (var k = type; k != null && k != typeof(object); k = k.BaseType)
                list.AddRange(k.GetMethods(Declared)
                    .Where(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
                    .OrderByDescending(m => m.GetParameters().Length));
            return methodCache[(type, name)] = list.ToArray();
        }

        static bool Fits(MethodInfo m, object value)
        {
            var ps = m.GetParameters();
            if (ps.Length == 0) return true;
            var pt = ps[0].ParameterType;
            return value == null ? !pt.IsValueType || Nullable.GetUnderlyingType(pt) != null : pt.IsInstanceOfType(value);
        }

        static object Invoke(MethodInfo m, object target, object value) =>
            m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);

        internal static object Call(object target, string name)
        {
            var m = Methods(target.GetType(), name).FirstOrDefault(x => x.GetParameters().Length == 0);
            return m == null ? null : Invoke(m, target, null);
        }

        internal static bool HasMethod(object target, string name) => Methods(target.GetType(), name).Length > 0;

        internal static object CallByName(object target, string name, object value, Type returns)
        {
            var m = Methods(target.GetType(), name).FirstOrDefault(x => (returns == null || returns.IsAssignableFrom(x.ReturnType)) && Fits(x, value));
            return m == null ? null : Invoke(m, target, value);
        }

        // One method per behaviour, the most derived that can take the value.
        internal static void Send(IEnumerable<GameObject> objects, string name, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (var mb in Behaviours(objects.Where(g => g.activeInHierarchy).ToArray()))
            {
                var m = mb.destroyed ? null : Methods(mb.GetType(), name).FirstOrDefault(x => Fits(x, value));
                if (m == null) continue;
                received = true;
                Invoke(m, mb, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        internal static void Broadcast(string name, object value)
        {
            foreach (var b in Behaviours(ActiveObjects()))
                if (!b.destroyed) CallByName(b, name, value, null);
        }

        // ---- the frame ----

        internal static void Frame(float dt)
        {
            if (inFrame) throw new InvalidOperationException("Host.Frame called during a frame.");
            inFrame = true;
            try
            {
                Time.Advance(dt);
                Input.BeginFrame();
                var list = Behaviours(ActiveObjects());
                foreach (var b in list.Where(x => !x.destroyed && x.running && !x.started))
                {
                    b.started = true;
                    if (Call(b, "Start") is IEnumerator e) b.StartCoroutine(e);
                }
                // Only Start, Update and LateUpdate are called each frame here. FixedUpdate is
                // never called, unlike Unity, which runs it on its fixed timestep.
                foreach (var b in list) if (!b.destroyed && b.running && b.started) Call(b, "Update");
                Scheduler.RunInvokes();
                Scheduler.Resume(false);
                foreach (var b in list) if (!b.destroyed && b.running && b.started) Call(b, "LateUpdate");
                endOfFramePhase = true;
                Scheduler.Resume(true);
            }
            finally
            {
                endOfFramePhase = inFrame = false;
                Input.EndFrame();
                FlushDestroys();
            }
        }

        internal static void Reset()
        {
            inFrame = endOfFramePhase = false;
            suppress = 0;
            foreach (var r in roots.ToArray())
            {
                try { DestroyNow(r); }
                catch (Exception e) { Debug.LogException(e); }
            }
            roots.Clear();
            ScriptableObject.DestroyAll();
            pendingDestroy.Clear();
            timedDestroy.Clear();
            Scheduler.Clear();
        }
    }
}
