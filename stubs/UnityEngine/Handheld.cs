// Stand-in for Unity's Handheld and WWWForm (engine, not rebuilt).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AndroidActivityIndicatorStyle { DontShow = -1, Large = 0, InversedLarge = 1, Small = 2, InversedSmall = 3 }

    public static class Handheld
    {
        /// <summary>
        /// Empty bodies here, so no activity indicator ever appears, unlike Unity on mobile, which
        /// shows a spinner.
        /// </summary>
        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
        public static void StartActivityIndicator() { }
        public static void StopActivityIndicator() { }
    }

    public class WWWForm
    {
        readonly Dictionary<string, object> fields = new Dictionary<string, object>();
        public void AddField(string fieldName, string value) => fields[fieldName] = value;
        public void AddField(string fieldName, int i) => fields[fieldName] = i.ToString();
        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null) => fields[fieldName] = contents;
    }
}
