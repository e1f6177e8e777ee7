// Stand-in for Unity's PlayerPrefs, kept in a JSON file (engine, not rebuilt).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            WriteIndented = true,
            NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
        };
        static Store store;
        static string loadedFrom;

        /// <summary>
        /// Kept in a JSON file under persistentDataPath, whereas Unity keeps PlayerPrefs in a
        /// platform store such as the Windows registry.
        /// </summary>
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Store S
        {
            get
            {
                var path = FilePath;
                if (store != null && loadedFrom == path) return store;
                loadedFrom = path;
                store = new Store();
                if (File.Exists(path))
                {
                    try { store = JsonSerializer.Deserialize<Store>(File.ReadAllText(path), options) ?? new Store(); }
                    catch (JsonException e) { Debug.LogWarning("PlayerPrefs: unreadable " + path + ": " + e.Message); }
                }
                return store;
            }
        }

        static void Remove(string key)
        {
            S.ints.Remove(key);
            S.floats.Remove(key);
            S.strings.Remove(key);
        }

        /// <summary>
        /// Each setter, DeleteKey and DeleteAll writes the file at once, whereas Unity keeps
        /// changes in memory until Save or application quit.
        /// </summary>
        public static void SetInt(string key, int value) { Remove(key); S.ints[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Remove(key); S.floats[key] = value; Save(); }
        public static void SetString(string key, string value) { Remove(key); S.strings[key] = value ?? ""; Save(); }
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => S.ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => S.floats.TryGetValue(key, out var v) ? v : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => S.strings.TryGetValue(key, out var v) ? v : defaultValue;
        public static bool HasKey(string key) => S.ints.ContainsKey(key) || S.floats.ContainsKey(key) || S.strings.ContainsKey(key);
        public static void DeleteKey(string key) { Remove(key); Save(); }
        public static void DeleteAll() { store = new Store(); loadedFrom = FilePath; Save(); }
        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(S, options));

        internal static void Reset() => store = null;
    }
}
