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
