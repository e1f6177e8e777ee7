using System.Text.Json;
using UnityEngine;

namespace Data
{
    /// <summary>
    /// Records are kept in PlayerPrefs as JSON strings, one key per owner.
    /// </summary>
    internal static class Prefs
    {
        public static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

        /// <summary>
        /// The stored record, or null when none is stored or it cannot be read.
        /// </summary>
        public static T Read<T>(string key) where T : class
        {
            string json = PlayerPrefs.GetString(key, "");
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }

            try
            {
                return JsonSerializer.Deserialize<T>(json, Options);
            }
            catch (JsonException e)
            {
                Debug.LogError("Data.Prefs.Read - unreadable " + key + " : " + e.Message);
                return null;
            }
        }

        public static void Write<T>(string key, T record)
        {
            PlayerPrefs.SetString(key, JsonSerializer.Serialize(record, Options));
            PlayerPrefs.Save();
        }
    }
}
