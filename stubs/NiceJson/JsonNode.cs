// Stands in for the NiceJson library: a JSON node parsed and read through System.Text.Json.
using System.Text.Json.Nodes;

namespace NiceJson
{
    public class JsonNode
    {
        readonly System.Text.Json.Nodes.JsonNode _node;

        JsonNode(System.Text.Json.Nodes.JsonNode node)
        {
            _node = node;
        }

        static JsonNode Wrap(System.Text.Json.Nodes.JsonNode node)
        {
            return node == null ? null : new JsonNode(node);
        }

        public static JsonNode ParseJsonString(string json)
        {
            return Wrap(System.Text.Json.Nodes.JsonNode.Parse(json));
        }

        public JsonNode this[string key]
        {
            get
            {
                var obj = _node as JsonObject;
                System.Text.Json.Nodes.JsonNode value;
                return obj != null && obj.TryGetPropertyValue(key, out value) ? Wrap(value) : null;
            }
        }

        public JsonNode this[int index]
        {
            get { return Wrap(_node.AsArray()[index]); }
        }

        public int Count
        {
            get
            {
                if (_node is JsonArray)
                {
                    return ((JsonArray)_node).Count;
                }
                return _node is JsonObject ? ((JsonObject)_node).Count : 0;
            }
        }

        public int GetInt(string key, int defaultValue)
        {
            var value = this[key];
            int result;
            return value != null && value._node is JsonValue && ((JsonValue)value._node).TryGetValue(out result) ? result : defaultValue;
        }

        public string GetString(string key, string defaultValue)
        {
            var value = this[key];
            string result;
            return value != null && value._node is JsonValue && ((JsonValue)value._node).TryGetValue(out result) ? result : defaultValue;
        }

        public JsonNode GetArray(string key)
        {
            var value = this[key];
            return value != null && value._node is JsonArray ? value : null;
        }

        public static implicit operator string(JsonNode node)
        {
            if (node == null)
            {
                return null;
            }
            string text;
            return node._node is JsonValue && ((JsonValue)node._node).TryGetValue(out text) ? text : node._node.ToJsonString();
        }
    }
}
