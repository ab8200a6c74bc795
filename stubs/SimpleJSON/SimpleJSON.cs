// Stand-in for the SimpleJSON library (namespace SimpleJSON), in its older form with JSONClass: JSON.Parse,
// JSONNode (string indexer, Value, AsInt, ToString giving JSON), JSONClass and JSONArray. As in SimpleJSON, every
// value is kept as a string; reading a missing key gives a placeholder that equals null and, when a key is set on
// it, creates the object in its parent. Parsing and writing are handed to System.Text.Json.
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SimpleJSON
{
    public abstract class JSONNode
    {
        public virtual JSONNode this[string aKey]
        {
            get
            {
                return null;
            }

            set
            {
            }
        }

        public virtual string Value
        {
            get
            {
                return string.Empty;
            }

            set
            {
            }
        }

        public virtual int AsInt
        {
            get
            {
                int v;
                return int.TryParse(Value, out v) ? v : 0;
            }
        }

        internal abstract void Write(Utf8JsonWriter writer);

        public override string ToString()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                JsonWriterOptions options = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
                {
                    Write(writer);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static implicit operator JSONNode(string s)
        {
            return new JSONData(s);
        }

        public static bool operator ==(JSONNode a, object b)
        {
            if (b == null && a is JSONLazyCreator)
            {
                return true;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(JSONNode a, object b)
        {
            return !(a == b);
        }

        internal static JSONNode FromElement(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    JSONClass obj = new JSONClass();
                    foreach (JsonProperty property in element.EnumerateObject())
                    {
                        obj[property.Name] = FromElement(property.Value);
                    }
                    return obj;

                case JsonValueKind.Array:
                    JSONArray array = new JSONArray();
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        array.Add(FromElement(item));
                    }
                    return array;

                case JsonValueKind.String:
                    return new JSONData(element.GetString());

                default:
                    return new JSONData(element.GetRawText());
            }
        }
    }

    public class JSONData : JSONNode
    {
        private string m_Data;

        public JSONData(string aData)
        {
            m_Data = aData;
        }

        public override string Value
        {
            get
            {
                return m_Data;
            }

            set
            {
                m_Data = value;
            }
        }

        internal override void Write(Utf8JsonWriter writer)
        {
            writer.WriteStringValue(m_Data);
        }
    }

    public class JSONClass : JSONNode
    {
        private readonly List<KeyValuePair<string, JSONNode>> m_Dict = new List<KeyValuePair<string, JSONNode>>();

        public override JSONNode this[string aKey]
        {
            get
            {
                int index = IndexOf(aKey);
                return index >= 0 ? m_Dict[index].Value : new JSONLazyCreator(this, aKey);
            }

            set
            {
                int index = IndexOf(aKey);
                if (index >= 0)
                {
                    m_Dict[index] = new KeyValuePair<string, JSONNode>(aKey, value);
                }
                else
                {
                    m_Dict.Add(new KeyValuePair<string, JSONNode>(aKey, value));
                }
            }
        }

        private int IndexOf(string aKey)
        {
            return m_Dict.FindIndex(pair => pair.Key == aKey);
        }

        internal override void Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            foreach (KeyValuePair<string, JSONNode> pair in m_Dict)
            {
                writer.WritePropertyName(pair.Key);
                if (pair.Value is null)
                {
                    writer.WriteNullValue();
                }
                else
                {
                    pair.Value.Write(writer);
                }
            }
            writer.WriteEndObject();
        }
    }

    public class JSONArray : JSONNode
    {
        private readonly List<JSONNode> m_List = new List<JSONNode>();

        public void Add(JSONNode aItem)
        {
            m_List.Add(aItem);
        }

        internal override void Write(Utf8JsonWriter writer)
        {
            writer.WriteStartArray();
            foreach (JSONNode item in m_List)
            {
                if (item is null)
                {
                    writer.WriteNullValue();
                }
                else
                {
                    item.Write(writer);
                }
            }
            writer.WriteEndArray();
        }
    }

    // What a missing key gives: equals null, reads as "" and 0; setting a key on it (or on a placeholder below it)
    // puts a new JSONClass in its parent under the missing key, once.
    internal class JSONLazyCreator : JSONNode
    {
        private readonly JSONNode m_Parent;
        private readonly string m_Key;
        private JSONClass m_Created;

        public JSONLazyCreator(JSONNode aParent, string aKey)
        {
            m_Parent = aParent;
            m_Key = aKey;
        }

        public override JSONNode this[string aKey]
        {
            get
            {
                return m_Created is null ? new JSONLazyCreator(this, aKey) : m_Created[aKey];
            }

            set
            {
                if (m_Created is null)
                {
                    m_Created = new JSONClass();
                    m_Parent[m_Key] = m_Created;
                }
                m_Created[aKey] = value;
            }
        }

        internal override void Write(Utf8JsonWriter writer)
        {
            writer.WriteStringValue(string.Empty);
        }

        public override string ToString()
        {
            return string.Empty;
        }
    }

    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            if (string.IsNullOrWhiteSpace(aJSON))
            {
                return null;
            }

            using (JsonDocument document = JsonDocument.Parse(aJSON))
            {
                return JSONNode.FromElement(document.RootElement);
            }
        }
    }
}
