// Stand-in for JsonFx.Json's JsonReader (outside code): reads JSON into typed objects, or into dictionaries and typed arrays.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace JsonFx.Json
{
    /// <summary>Malformed JSON, or JSON that does not fit the type asked for.</summary>
    public class JsonDeserializationException : Exception
    {
        readonly int line, column;

        public JsonDeserializationException(string message, int line, int column) : base(message)
        {
            this.line = line;
            this.column = column;
        }

        /// <summary>
        /// The source argument is ignored and the stored line and column are returned; JsonFx's own
        /// exception instead works them out by scanning the given source up to the failing
        /// position.
        /// </summary>
        public void GetLineAndColumn(string source, out int line, out int col)
        {
            line = this.line;
            col = this.column;
        }
    }

    public static class JsonReader
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            Converters = { new JsonStringEnumConverter() },
            TypeInfoResolver = new DefaultJsonTypeInfoResolver
            {
                Modifiers = { info => { foreach (var p in info.Properties.Where(p => p.AttributeProvider?.IsDefined(typeof(JsonIgnoreAttribute), true) == true).ToList()) info.Properties.Remove(p); } }
            }
        };

        /// <summary>
        /// Objects read as untyped become Dictionary&lt;string, object&gt;, arrays become arrays of their
        /// items' common type (string[], Dictionary&lt;string, object&gt;[], …; object[] when mixed).
        /// </summary>
        public static T Deserialize<T>(string value)
        {
            try
            {
                if (typeof(T) == typeof(object) || typeof(T) == typeof(Dictionary<string, object>))
                {
                    using (var doc = JsonDocument.Parse(value)) return (T)Untyped(doc.RootElement);
                }
                return JsonSerializer.Deserialize<T>(value, options);
            }
            catch (JsonException e)
            {
                throw new JsonDeserializationException(e.Message, (int)(e.LineNumber ?? 0) + 1, (int)(e.BytePositionInLine ?? 0) + 1);
            }
            catch (InvalidCastException e)
            {
                throw new JsonDeserializationException(e.Message, 1, 1);
            }
        }

        static object Untyped(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    return e.EnumerateObject().ToDictionary(p => p.Name, p => Untyped(p.Value));
                case JsonValueKind.Array:
                    var items = e.EnumerateArray().Select(Untyped).ToList();
                    var type = items.Count > 0 && items.All(i => i != null && i.GetType() == items[0].GetType()) ? items[0].GetType() : typeof(object);
                    var array = Array.CreateInstance(type, items.Count);
                    for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                    return array;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt32(out int n) ? n : e.TryGetInt64(out long l) ? l : (object)e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}
