// Stand-in for BMCommon.SharedDataAndroid, the device's store shared between apps (outside code): values kept in a file beside the saved data.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace BMCommon
{
    public static class SharedDataAndroid
    {
        static Dictionary<string, string> values;

        static string FilePath => Path.Combine(Application.persistentDataPath, "shared.json");

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null) Sync();
                return values;
            }
        }

        // Reads again what the store holds on the device.
        public static void Sync()
        {
            values = File.Exists(FilePath)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                : new Dictionary<string, string>();
        }

        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) => Values.Remove(key);
        public static void DeleteAll() => Values.Clear();

        public static string GetString(string key) => Values.TryGetValue(key, out var v) ? v : "";
        public static void SetString(string key, string value) => Values[key] = value;

        public static int GetInt(string key) => int.TryParse(GetString(key), out var v) ? v : 0;
        public static void SetInt(string key, int value) => Values[key] = value.ToString();

        public static float GetFloat(string key) =>
            float.TryParse(GetString(key), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var v) ? v : 0f;
        public static void SetFloat(string key, float value) => Values[key] = value.ToString("R", System.Globalization.CultureInfo.InvariantCulture);
    }
}
