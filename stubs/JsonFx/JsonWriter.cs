// Stand-in for JsonFx.Json's JsonWriter (outside code): writes objects, dictionaries and lists as JSON.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace JsonFx.Json
{
    public class JsonWriterSettings
    {
        /// <summary>
        /// Only PrettyPrint is kept here; the settings class of JsonFx itself has further options,
        /// which callers cannot set in this stub.
        /// </summary>
        public bool PrettyPrint { get; set; }
    }

    /// <summary>Writes a value into a StringBuilder: public properties and fields of objects (less [JsonIgnore]), enums by name.</summary>
    public class JsonWriter : IDisposable
    {
        readonly StringBuilder output;
        readonly JsonWriterSettings settings;

        public JsonWriter(StringBuilder output, JsonWriterSettings settings = null)
        {
            this.output = output;
            this.settings = settings ?? new JsonWriterSettings();
        }

        public static string Serialize(object value)
        {
            var builder = new StringBuilder();
            using (var writer = new JsonWriter(builder)) writer.Write(value);
            return builder.ToString();
        }

        public void Write(object value)
        {
            var stream = new MemoryStream();
            var options = new JsonWriterOptions { Indented = settings.PrettyPrint, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            using (var json = new Utf8JsonWriter(stream, options)) WriteValue(json, value);
            output.Append(Encoding.UTF8.GetString(stream.ToArray()));
        }

        static void WriteValue(Utf8JsonWriter json, object value)
        {
            switch (value)
            {
                case null: json.WriteNullValue(); return;
                case string s: json.WriteStringValue(s); return;
                case bool b: json.WriteBooleanValue(b); return;
                case Enum e: json.WriteStringValue(e.ToString()); return;
                case char c: json.WriteStringValue(c.ToString()); return;
                case float f: json.WriteNumberValue(f); return;
                case double d: json.WriteNumberValue(d); return;
                case decimal m: json.WriteNumberValue(m); return;
                case IConvertible n when value.GetType().IsPrimitive: json.WriteNumberValue(n.ToInt64(null)); return;
                case IDictionary dict:
                    json.WriteStartObject();
                    foreach (DictionaryEntry entry in dict)
                    {
                        json.WritePropertyName(Convert.ToString(entry.Key));
                        WriteValue(json, entry.Value);
                    }
                    json.WriteEndObject();
                    return;
                case IEnumerable list:
                    json.WriteStartArray();
                    foreach (var item in list) WriteValue(json, item);
                    json.WriteEndArray();
                    return;
            }
            json.WriteStartObject();
            foreach (var member in value.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance))
            {
                if (member.IsDefined(typeof(JsonIgnoreAttribute))) continue;
                if (member is PropertyInfo p && p.CanRead && p.GetIndexParameters().Length == 0)
                {
                    json.WritePropertyName(p.Name);
                    WriteValue(json, p.GetValue(value));
                }
                else if (member is FieldInfo f)
                {
                    json.WritePropertyName(f.Name);
                    WriteValue(json, f.GetValue(value));
                }
            }
            json.WriteEndObject();
        }

        public void Dispose()
        {
        }
    }
}
