// Stand-in for Unity's Resources: text files from a folder, ScriptableObjects from JSON or typed .asset JSON, prefabs by name (engine, not rebuilt).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string[] textExtensions = { ".txt", ".json", ".csv", ".bytes", ".xml" };
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly JsonSerializerOptions json = new JsonSerializerOptions { IncludeFields = true, PropertyNameCaseInsensitive = true };

        public static string Root { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) => Load(path, null);
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (string.IsNullOrEmpty(path)) return null;
            var type = systemTypeInstance;
            if (cache.TryGetValue(path, out var hit) && Object.Alive(hit))
            {
                if (type == null || type.IsInstanceOfType(hit)) return hit;
                if (hit is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            }
            var result = LoadUncached(path, type);
            if (result != null && !(cache.TryGetValue(path, out hit) && Object.Alive(hit)))
                cache[path] = result is Component c ? c.gameObject : result;
            return result;
        }

        static Object LoadUncached(string path, Type type)
        {
            string last = path.Substring(path.LastIndexOf('/') + 1);
            Type soType = AssetType(path);
            if (soType != null && type != null && !type.IsAssignableFrom(soType)) soType = null;
            if (soType == null)
            {
                if (type != null && typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract) soType = type;
                else if (type == null || type == typeof(Object)) soType = Builder.FindType(last, typeof(ScriptableObject));
            }
            if (soType != null) return LoadScriptable(soType, path, last);

            string file = FindFile(path, textExtensions);
            if (file != null && (type == null || type.IsAssignableFrom(typeof(TextAsset))))
                return new TextAsset(File.ReadAllBytes(file)) { name = last };
            if (type == null || type.IsAssignableFrom(typeof(GameObject)))
                return Prefab(path, last);
            if (typeof(Component).IsAssignableFrom(type))
                return Prefab(path, last).GetComponent(type);
            // Any other Object type that has no file gets a new blank instance here, named after
            // the last part of the path. Unity instead returns null when no asset exists at that
            // path.
            if (typeof(Object).IsAssignableFrom(type) && !typeof(TextAsset).IsAssignableFrom(type))
            {
                var concrete = Builder.Concrete(type);
                if (concrete == null) return null;
                var o = (Object)Activator.CreateInstance(concrete, true);
                o.name = last;
                return o;
            }
            return null;
        }

        static GameObject Prefab(string path, string last) =>
            cache.TryGetValue(path, out var hit) && hit is GameObject go && Object.Alive(go) ? go : Builder.Build(last, true);

        static string FindFile(string path, string[] extensions) =>
            extensions.Select(e => Path.Combine(Root, path + e)).FirstOrDefault(File.Exists);

        // A Unity asset file, "<path>.asset": JSON whose "type" names the ScriptableObject class; its other keys fill the fields.
        static Type AssetType(string path)
        {
            string file = FindFile(path, new[] { ".asset" });
            if (file == null) return null;
            using var doc = JsonDocument.Parse(File.ReadAllText(file));
            var name = doc.RootElement.EnumerateObject().FirstOrDefault(p => p.Name == "type").Value;
            var found = name.ValueKind == JsonValueKind.String ? Builder.FindType(name.GetString(), typeof(ScriptableObject)) : null;
            if (found == null) Debug.LogError("Resources: " + path + ".asset names no ScriptableObject class in \"type\"");
            return found;
        }

        static ScriptableObject LoadScriptable(Type type, string path, string last)
        {
            var so = ScriptableObject.CreateRaw(type);
            so.name = last;
            string file = FindFile(path, new[] { ".asset", ".json", ".txt" });
            if (file != null)
            {
                using var doc = JsonDocument.Parse(File.ReadAllText(file));
                bool asset = file.EndsWith(".asset", StringComparison.Ordinal);
                foreach (var f in Builder.SerializedFields(type))
                {
                    if (asset && f.Name == "type") continue;
                    var prop = doc.RootElement.EnumerateObject().FirstOrDefault(p => string.Equals(p.Name, f.Name, StringComparison.OrdinalIgnoreCase));
                    if (prop.Value.ValueKind == JsonValueKind.Undefined) continue;
                    f.SetValue(so, FromJson(prop.Value, f.FieldType));
                }
            }
            ScriptableObject.Created(so);
            return so;
        }

        // Object references in the JSON are resource paths.
        static object FromJson(JsonElement e, Type t)
        {
            if (e.ValueKind == JsonValueKind.Null) return null;
            if (typeof(Object).IsAssignableFrom(t)) return e.ValueKind == JsonValueKind.String ? Load(e.GetString(), t) : null;
            Type element = t.IsArray ? t.GetElementType()
                : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
            if (element != null && typeof(Object).IsAssignableFrom(element) && e.ValueKind == JsonValueKind.Array)
            {
                var items = e.EnumerateArray().Select(x => FromJson(x, element)).ToArray();
                IList list = t.IsArray ? Array.CreateInstance(element, items.Length) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < items.Length; i++)
                    if (t.IsArray) list[i] = items[i]; else list.Add(items[i]);
                return list;
            }
            return JsonSerializer.Deserialize(e.GetRawText(), t, json);
        }

        /// <summary>
        /// Here nothing is unloaded and a new operation is returned. Unity frees the assets that
        /// nothing references any more.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();

        internal static void Reset() => cache.Clear();
    }
}
