// Stand-in for MiniJSON, the vendored JSON helper (outside code): objects as Hashtable, arrays as ArrayList, numbers as double.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

public static class MiniJSON
{
    // Null when the text is not JSON.
    public static object jsonDecode(string json)
    {
        // A null string is not caught here: JsonDocument.Parse throws ArgumentNullException for
        // it, while MiniJSON's jsonDecode returns null for a null string.
        try
        {
            using (var doc = JsonDocument.Parse(json))
                return From(doc.RootElement);
        }
        catch (JsonException)
        {
            return null;
        }
    }

    static object From(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                var table = new Hashtable();
                foreach (var p in e.EnumerateObject()) table[p.Name] = From(p.Value);
                return table;
            case JsonValueKind.Array:
                var list = new ArrayList();
                foreach (var item in e.EnumerateArray()) list.Add(From(item));
                return list;
            case JsonValueKind.String: return e.GetString();
            case JsonValueKind.Number: return e.GetDouble();
            case JsonValueKind.True: return true;
            case JsonValueKind.False: return false;
            default: return null;
        }
    }

    public static string jsonEncode(object value)
    {
        var stream = new MemoryStream();
        using (var json = new Utf8JsonWriter(stream)) Write(json, value);
        return Encoding.UTF8.GetString(stream.ToArray());
    }

    static void Write(Utf8JsonWriter json, object value)
    {
        switch (value)
        {
            case null: json.WriteNullValue(); break;
            case string s: json.WriteStringValue(s); break;
            case bool b: json.WriteBooleanValue(b); break;
            case IDictionary dict:
                json.WriteStartObject();
                foreach (DictionaryEntry entry in dict)
                {
                    json.WritePropertyName(Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
                    Write(json, entry.Value);
                }
                json.WriteEndObject();
                break;
            case IEnumerable list:
                json.WriteStartArray();
                foreach (var item in list) Write(json, item);
                json.WriteEndArray();
                break;
            case IConvertible n when !(value is char) && !(value is DateTime):
                json.WriteNumberValue(n.ToDouble(CultureInfo.InvariantCulture));
                break;
            default: json.WriteStringValue(Convert.ToString(value, CultureInfo.InvariantCulture)); break;
        }
    }
}
