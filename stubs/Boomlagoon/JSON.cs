// Stand-in for the Boomlagoon JSON library: the types that RTTileManager uses, with the text work
// handed on to System.Text.Json. Values are booleans, objects and arrays.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Boomlagoon.JSON
{
    public class JSONValue
    {
        object value;

        public JSONArray Array { get { return value as JSONArray; } }
        public JSONObject Obj { get { return value as JSONObject; } }
        public bool Boolean { get { return value is bool && (bool)value; } }

        public static implicit operator JSONValue(bool b) { return new JSONValue { value = b }; }
        public static implicit operator JSONValue(JSONObject o) { return new JSONValue { value = o }; }
        public static implicit operator JSONValue(JSONArray a) { return new JSONValue { value = a }; }

        internal JsonNode ToNode()
        {
            return value is bool ? JsonValue.Create((bool)value) : value is JSONObject ? (JsonNode)Obj.ToNode() : Array.ToNode();
        }

        internal static JSONValue From(JsonNode node)
        {
            if (node is JsonArray)
            {
                return JSONArray.From((JsonArray)node);
            }
            // A string, number or null in the text throws here, where Boomlagoon keeps it as a
            // value of that type.
            return node is JsonObject ? JSONObject.From((JsonObject)node) : (JSONValue)node.GetValue<bool>();
        }
    }

    public class JSONObject
    {
        Dictionary<string, JSONValue> values = new Dictionary<string, JSONValue>();

        public void Add(string key, JSONValue value) { values[key] = value; }
        public bool GetBoolean(string key) { return values[key].Boolean; }
        public override string ToString() { return ToNode().ToJsonString(); }

        internal JsonObject ToNode()
        {
            JsonObject node = new JsonObject();
            foreach (var pair in values)
            {
                node[pair.Key] = pair.Value.ToNode();
            }
            return node;
        }

        internal static JSONObject From(JsonObject node)
        {
            JSONObject o = new JSONObject();
            foreach (var pair in node)
            {
                o.Add(pair.Key, JSONValue.From(pair.Value));
            }
            return o;
        }
    }

    public class JSONArray : IEnumerable<JSONValue>
    {
        List<JSONValue> values = new List<JSONValue>();

        public void Add(JSONValue value) { values.Add(value); }
        /// <summary>
        /// Text that is not a JSON array throws here, where Boomlagoon's Parse answers null.
        /// </summary>
        public static JSONArray Parse(string text) { return From((JsonArray)JsonNode.Parse(text)); }
        public override string ToString() { return ToNode().ToJsonString(); }
        public IEnumerator<JSONValue> GetEnumerator() { return values.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        internal JsonArray ToNode() { return new JsonArray(values.Select(v => v.ToNode()).ToArray()); }

        internal static JSONArray From(JsonArray node)
        {
            JSONArray a = new JSONArray();
            foreach (JsonNode item in node)
            {
                a.Add(JSONValue.From(item));
            }
            return a;
        }
    }
}
