// Stand-in for the SimpleJSON library (namespace SimpleJSON: JSON, JSONNode): a plain replacement, not its code; parsing is handed to System.Text.Json.
using System.Globalization;
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        private readonly JsonElement element;

        internal JSONNode(JsonElement element) { this.element = element; }

        // A missing key or index gives null, which converts to a null string.
        public JSONNode this[string key]
        {
            get { return element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out JsonElement v) ? new JSONNode(v) : null; }
        }

        public JSONNode this[int index]
        {
            get { return element.ValueKind == JsonValueKind.Array && index >= 0 && index < element.GetArrayLength() ? new JSONNode(element[index]) : null; }
        }

        public int Count
        {
            get
            {
                return element.ValueKind == JsonValueKind.Array ? element.GetArrayLength()
                    : element.ValueKind == JsonValueKind.Object ? element.EnumerateObject().Count() : 0;
            }
        }

        public bool HasKey(string key) { return this[key] != null; }

        public string Value
        {
            get
            {
                switch (element.ValueKind)
                {
                    case JsonValueKind.String: return element.GetString();
                    case JsonValueKind.Number: return element.GetRawText();
                    case JsonValueKind.True: return "true";
                    case JsonValueKind.False: return "false";
                    case JsonValueKind.Null: return "null";
                    default: return "";
                }
            }
        }

        public int AsInt { get { return (int)AsFloat; } }
        public float AsFloat { get { return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0f; } }
        public bool AsBool { get { return bool.TryParse(Value, out bool b) && b; } }

        public override string ToString() { return element.GetRawText(); }

        public static implicit operator string(JSONNode node) { return node?.Value; }
    }

    public static class JSON
    {
        // Throws on malformed text.
        public static JSONNode Parse(string aJSON)
        {
            JsonDocumentOptions options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
            using (JsonDocument doc = JsonDocument.Parse(aJSON, options))
            {
                return new JSONNode(doc.RootElement.Clone());
            }
        }
    }
}
