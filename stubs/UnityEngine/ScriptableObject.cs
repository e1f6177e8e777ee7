// Stand-in for Unity's ScriptableObject and TextAsset (engine, not rebuilt).
using System;
using System.Text;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = CreateRaw(type);
            Created(so);
            return so;
        }

        internal static ScriptableObject CreateRaw(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);

        static readonly System.Collections.Generic.List<ScriptableObject> live = new System.Collections.Generic.List<ScriptableObject>();

        // A restart of the player drops every asset it had made.
        internal static void DestroyAll()
        {
            foreach (var so in live) so.destroyed = true;
            live.Clear();
        }

        internal static void Created(ScriptableObject so)
        {
            live.Add(so);
            World.Call(so, "Awake");
            World.Call(so, "OnEnable");
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { data = bytes; }
        public byte[] bytes => data;
        public string text
        {
            get
            {
                int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, skip, data.Length - skip);
            }
        }
        public override string ToString() => text;
    }
}
