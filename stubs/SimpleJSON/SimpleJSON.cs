// Stand-in for SimpleJSON as vendored by the HCP tool (outside code): a parsed JSON tree read by key.
using System.Collections.Generic;
using System.Text.Json;

namespace HCP.SimpleJSON
{
    /// <summary>A JSON value: an object (<see cref="JSONClass"/>) or a single value (<see cref="JSONData"/>).</summary>
    public abstract class JSONNode
    {
        /// <summary>The value as text: a string's content, other values as written.</summary>
        public virtual string Value => null;

        /// <summary>The member of that key, or null when there is none.</summary>
        public virtual JSONNode this[string key] => null;

        public static implicit operator string(JSONNode node) => node?.Value;

        public static JSONNode Parse(string json)
        {
            using (var doc = JsonDocument.Parse(json))
                return From(doc.RootElement);
        }

        static JSONNode From(JsonElement e)
        {
            if (e.ValueKind != JsonValueKind.Object)
                return new JSONData(e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText());
            var node = new JSONClass();
            foreach (var p in e.EnumerateObject()) node.Add(p.Name, From(p.Value));
            return node;
        }
    }

    /// <summary>A JSON object.</summary>
    public class JSONClass : JSONNode
    {
        readonly Dictionary<string, JSONNode> members = new Dictionary<string, JSONNode>();

        public override JSONNode this[string key] => members.TryGetValue(key, out var node) ? node : null;

        public void Add(string key, JSONNode node) => members[key] = node;
    }

    /// <summary>A single JSON value kept as text.</summary>
    public class JSONData : JSONNode
    {
        readonly string value;

        public JSONData(string value) => this.value = value;

        public override string Value => value;
    }
}
