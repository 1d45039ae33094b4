// Stand-in for SimpleJSON: a JSON tree read with System.Text.Json; a missing key reads as an empty node.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        public virtual JSONNode this[string key] { get { return new JSONNode(); } set { } }
        public virtual string Value { get { return ""; } }

        public double AsDouble { get { double d; return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0; } }
        public int AsInt { get { return (int)AsDouble; } }
        public JSONClass AsObject { get { return this as JSONClass; } }

        public static implicit operator string(JSONNode n) { return n == null ? null : n.Value; }

        public override string ToString() { return "null"; }

        public static JSONNode Parse(string json)
        {
            using (var doc = JsonDocument.Parse(json)) return From(doc.RootElement);
        }

        static JSONNode From(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var o = new JSONClass();
                    foreach (var p in e.EnumerateObject()) o[p.Name] = From(p.Value);
                    return o;
                case JsonValueKind.Array: return new JSONArray(e.EnumerateArray().Select(From));
                case JsonValueKind.String: return new JSONData(e.GetString(), true);
                case JsonValueKind.Null: return new JSONNode();
                default: return new JSONData(e.GetRawText(), false);
            }
        }
    }

    public class JSONData : JSONNode
    {
        readonly string value;
        readonly bool quoted;
        public JSONData(string v, bool quoted = true) { value = v; this.quoted = quoted; }
        public override string Value { get { return value; } }
        public override string ToString() { return quoted ? JsonSerializer.Serialize(value) : value; }
    }

    public class JSONClass : JSONNode
    {
        readonly Dictionary<string, JSONNode> items = new Dictionary<string, JSONNode>();
        public override JSONNode this[string key]
        {
            // A missing key gives a plain empty node, and this stub defines no == operator, so
            // node["key"] == null is false here; in SimpleJSON a missing key gives a lazy node
            // that compares equal to null.
            get { JSONNode n; return items.TryGetValue(key, out n) ? n : new JSONNode(); }
            set { items[key] = value; }
        }
        public override string ToString() { return "{" + string.Join(",", items.Select(p => JsonSerializer.Serialize(p.Key) + ":" + p.Value.ToString())) + "}"; }
    }

    public class JSONArray : JSONNode
    {
        readonly List<JSONNode> items;
        public JSONArray(IEnumerable<JSONNode> nodes) { items = nodes.ToList(); }
        public override string ToString() { return "[" + string.Join(",", items) + "]"; }
    }
}
