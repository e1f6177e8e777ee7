// Stand-in for Unity's scene and prefab files: builds objects by name and fills their serialized fields (engine, not rebuilt).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;

namespace UnityEngine
{
    internal static class Builder
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly stubs = typeof(Object).Assembly;
        static List<Type> types;
        static int indexedAssemblies;
        static bool scanned;
        static readonly List<GameObject> prefabs = new List<GameObject>();

        // ---- type lookup ----

        static bool UsesStubs(Assembly a) =>
            a == stubs || (!a.IsDynamic && a.GetReferencedAssemblies().Any(r => r.Name == stubs.GetName().Name));

        static List<Type> Types()
        {
            if (!scanned) LoadGameAssemblies();
            var asms = AppDomain.CurrentDomain.GetAssemblies();
            if (types != null && asms.Length == indexedAssemblies) return types;
            var list = new List<Type>();
            foreach (var a in asms.Where(UsesStubs))
            {
                try { list.AddRange(a.GetTypes()); }
                catch (ReflectionTypeLoadException e) { list.AddRange(e.Types.Where(t => t != null)); }
            }
            indexedAssemblies = asms.Length;
            return types = list;
        }

        // Assemblies beside the program that use the engine, loaded even if no code has touched them yet.
        static void LoadGameAssemblies()
        {
            scanned = true;
            var loaded = new HashSet<string>(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetName().Name));
            foreach (var file in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
            {
                try
                {
                    using (var pe = new PEReader(File.OpenRead(file)))
                    {
                        if (!pe.HasMetadata) continue;
                        var md = pe.GetMetadataReader();
                        if (!md.IsAssembly || loaded.Contains(md.GetString(md.GetAssemblyDefinition().Name))) continue;
                        if (!md.AssemblyReferences.Any(h => md.GetString(md.GetAssemblyReference(h).Name) == stubs.GetName().Name)) continue;
                    }
                    Assembly.Load(AssemblyName.GetAssemblyName(file));
                }
                catch (Exception) { }
            }
        }

        static bool Creatable(Type t) =>
            !t.IsAbstract && !t.IsInterface && !t.ContainsGenericParameters && t.GetConstructor(Fields & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null;

        internal static Type FindType(string name, Type baseType)
        {
            var candidates = Types().Where(t => baseType.IsAssignableFrom(t) && Creatable(t)).ToList();
            return candidates.FirstOrDefault(t => t.Namespace == null && t.Name == name)
                ?? candidates.FirstOrDefault(t => t.Namespace == null && t.Name == name + "Handler" && baseType == typeof(MonoBehaviour))
                ?? candidates.FirstOrDefault(t => t.Name == name)
                ?? candidates.FirstOrDefault(t => t.Name == name + "Handler" && baseType == typeof(MonoBehaviour));
        }

        internal static Type Concrete(Type t)
        {
            if (t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Object)) return null;
            if (Creatable(t)) return t;
            if (t.IsInterface) return null;
            return Types().Where(x => t.IsAssignableFrom(x) && Creatable(x)).OrderBy(x => x.Name, StringComparer.Ordinal).FirstOrDefault();
        }

        // ---- building by name ----

        // Lifecycle waits until the whole object is made, then runs for whatever is active.
        static T Quietly<T>(Func<T> make)
        {
            World.suppress++;
            try { return make(); }
            finally { World.EndSuppress(); }
        }

        internal static GameObject Build(string name, bool prefab) => Quietly(() => BuildRaw(name, prefab));

        static GameObject BuildRaw(string name, bool prefab)
        {
            var type = FindType(name, typeof(MonoBehaviour));
            var go = new GameObject(name) { blank = true };
            if (prefab)
            {
                World.roots.Remove(go);
                go.prefab = true;
                go.prefabName = name;
                prefabs.Add(go);
            }
            if (type != null)
            {
                var c = go.AddRaw(type, true);
                Fill(c, go, 0);
            }
            return go;
        }

        internal static void ClearPrefabs()
        {
            foreach (var p in prefabs)
                foreach (var g in World.Tree(p, true)) g.destroyed = true;
            prefabs.Clear();
        }

        internal static Component AddBlank(GameObject go, Type type)
        {
            var ct = Concrete(type);
            return ct == null ? null : Quietly(() =>
            {
                var c = go.AddRaw(ct, true);
                Fill(c, go, 1);
                return c;
            });
        }

        internal static bool Serialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false)
            && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));

        // Serialized fields of the game's own classes, base class first.
        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            var chain = new List<Type>();
            for (var k = type; k != null && k != typeof(object) && k.Assembly != stubs; k = k.BaseType) chain.Insert(0, k);
            return chain.SelectMany(k => k.GetFields(Fields)).Where(Serialized);
        }

        static void Fill(object target, GameObject owner, int depth)
        {
            foreach (var f in SerializedFields(target.GetType()))
            {
                if (f.GetValue(target) != null) continue;
                var v = MakeValue(f.FieldType, f.Name, owner, depth);
                if (v != null) f.SetValue(target, v);
            }
        }

        static GameObject Child(string name, GameObject owner)
        {
            var g = new GameObject(name) { blank = true };
            g.transform.SetParent(owner.transform, false);
            return g;
        }

        /// <summary>
        /// A Unity scene leaves an unset reference field null and gives an array the length it was
        /// saved with. Here each empty field that names a scene object or asset gets a new blank
        /// one, with a component put on its own child object. Arrays of scene objects get two
        /// elements. Component nesting stops below depth 3. Strings still become empty, and
        /// List&lt;&gt; fields become empty lists, as in Unity.
        /// </summary>
        static object MakeValue(Type t, string name, GameObject owner, int depth)
        {
            if (t == typeof(GameObject)) return Child(name, owner);
            if (typeof(Transform).IsAssignableFrom(t)) return Child(name, owner).AddRaw(t == typeof(Transform) ? t : typeof(RectTransform), false);
            if (typeof(Component).IsAssignableFrom(t))
            {
                var ct = Concrete(t);
                if (ct == null) return null;
                var ch = Child(name, owner);
                var comp = ch.AddRaw(ct, true);
                if (depth < 3) Fill(comp, ch, depth + 1);
                return comp;
            }
            if (t.IsArray)
            {
                // Arrays of scene objects get the two blank elements that the game's handlers index; others stay empty.
                var e = t.GetElementType();
                bool objects = e == typeof(GameObject) || typeof(Component).IsAssignableFrom(e);
                var array = Array.CreateInstance(e, objects ? 2 : 0);
                for (int i = 0; i < array.Length; i++) array.SetValue(MakeValue(e, name + "[" + i + "]", owner, depth), i);
                return array;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
            if (t == typeof(string)) return "";
            if (typeof(Object).IsAssignableFrom(t))
            {
                var ct = Concrete(t);
                if (ct == null) return null;
                Object o = typeof(ScriptableObject).IsAssignableFrom(ct)
                    ? ScriptableObject.CreateInstance(ct)
                    : (Object)Activator.CreateInstance(ct, true);
                o.name = name;
                return o;
            }
            if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t)
                && UsesStubs(t.Assembly) && Creatable(t) && depth < 3)
            {
                var o = Activator.CreateInstance(t, true);
                Fill(o, owner, depth + 1);
                return o;
            }
            return null;
        }

        // ---- Instantiate ----

        internal static Object Instantiate(Object original, Transform parent, bool worldStays, (Vector3, Quaternion)? pose)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) return CloneAsset(original);
            var clone = Quietly(() =>
            {
                GameObject made;
                // Unity's Instantiate copies the prefab as it stands. Here a prefab that was built
                // by name is built again from that name, so field values changed on the prefab
                // after it was made do not reach the copy.
                if (src.prefab && src.prefabName != null) made = BuildRaw(src.prefabName, false);
                else
                {
                    var map = new Dictionary<Object, Object>();
                    made = CloneTree(src, map);
                    foreach (var pair in map.ToArray())
                        if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
                }
                made.name = src.name + "(Clone)";
                if (parent != null) made.transform.SetParent(parent, worldStays);
                if (pose.HasValue) { made.transform.position = pose.Value.Item1; made.transform.rotation = pose.Value.Item2; }
                return made;
            });
            if (original is Component oc)
            {
                int index = src.components.IndexOf(oc);
                return index >= 0 && index < clone.components.Count && clone.components[index].GetType() == oc.GetType()
                    ? clone.components[index]
                    : clone.FindComponent(oc.GetType());
            }
            return clone;
        }

        static Object CloneAsset(Object original)
        {
            Object copy;
            if (original is ScriptableObject so)
            {
                var n = ScriptableObject.CreateRaw(so.GetType());
                CopyFields(so, n, null);
                copy = n;
            }
            else copy = original.CloneAsset();
            copy.name = original.name + "(Clone)";
            if (copy is ScriptableObject created) ScriptableObject.Created(created);
            return copy;
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var c = new GameObject(src.name)
            {
                activeField = src.activeField, tag = src.tag, layer = src.layer, blank = src.blank
            };
            map[src] = c;
            if (src.transform is RectTransform) c.AddRaw(typeof(RectTransform), false);
            var st = src.transform;
            var ct = c.transform;
            ct.localPosition = st.localPosition;
            ct.localRotation = st.localRotation;
            ct.localScale = st.localScale;
            if (st is RectTransform srt) CopyFields(srt, ct, null);
            map[st] = ct;
            foreach (var comp in src.components.Skip(1).Where(x => !x.destroyed))
                map[comp] = c.AddRaw(comp.GetType(), false);
            foreach (var ch in st.children.ToArray())
            {
                if (ch.gameObject.destroyed) continue;
                CloneTree(ch.gameObject, map).transform.SetParent(ct, false);
            }
            return c;
        }

        static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(ScriptableObject) };

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            if (src is Behaviour sb) ((Behaviour)dst).enabledField = sb.enabledField;
            for (var k = src.GetType(); k != null && k != typeof(object) && !engineBases.Contains(k); k = k.BaseType)
                foreach (var f in k.GetFields(Fields))
                {
                    if (f.IsStatic || f.IsInitOnly || f.IsLiteral || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (k.Assembly != stubs && !Serialized(f)) continue;
                    f.SetValue(dst, Remap(f.GetValue(src), map));
                }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (map == null) return value;
            switch (value)
            {
                case Object o: return map.TryGetValue(o, out var r) ? r : o;
                case Array a:
                    var copy = (Array)a.Clone();
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                    return copy;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var l = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) l.Add(Remap(item, map));
                    return l;
                default: return value;
            }
        }
    }
}
