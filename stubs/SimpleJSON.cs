// Stand-in for the SimpleJSON parser: JSONNode and JSONArray over System.Text.Json.
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        protected readonly JsonElement element;

        protected JSONNode(JsonElement element) { this.element = element; }

        public static JSONNode Parse(string aJSON)
        {
            using (var document = JsonDocument.Parse(aJSON)) return Wrap(document.RootElement.Clone());
        }

        static JSONNode Wrap(JsonElement e) { return e.ValueKind == JsonValueKind.Array ? new JSONArray(e) : new JSONNode(e); }

        /// <summary>The member of that name, or null when there is none.</summary>
        public JSONNode this[string aKey]
        {
            get { return element.ValueKind == JsonValueKind.Object && element.TryGetProperty(aKey, out var v) ? Wrap(v) : null; }
        }

        public JSONNode this[int aIndex]
        {
            get { return element.ValueKind == JsonValueKind.Array && aIndex < Count ? Wrap(element[aIndex]) : null; }
        }

        public int Count
        {
            get
            {
                switch (element.ValueKind)
                {
                    case JsonValueKind.Array: return element.GetArrayLength();
                    case JsonValueKind.Object: return element.EnumerateObject().Count();
                    default: return 0;
                }
            }
        }

        public JSONArray AsArray { get { return this as JSONArray; } }

        public string Value { get { return element.ValueKind == JsonValueKind.String ? element.GetString() : element.GetRawText(); } }

        public static implicit operator string(JSONNode d) { return d?.Value; }

        public override string ToString() { return Value; }
    }

    public class JSONArray : JSONNode
    {
        internal JSONArray(JsonElement element) : base(element) { }
    }
}
