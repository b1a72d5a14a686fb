// Stand-in for the SimpleJSON library's JSON nodes; parsing is handed to Newtonsoft.Json.
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class JSONNode
{
    // Shared node for missing keys and indexes; it holds no token
    private static readonly JSONNode m_kMissing = new JSONNode(null);

    private readonly JToken m_kToken;

    internal JSONNode(JToken p_kToken)
    {
        m_kToken = p_kToken;
    }

    public static JSONNode Parse(string p_kJSON)
    {
        if (string.IsNullOrWhiteSpace(p_kJSON))
        {
            return m_kMissing;
        }
        using (JsonTextReader kReader = new JsonTextReader(new StringReader(p_kJSON)))
        {
            kReader.DateParseHandling = DateParseHandling.None;
            return Wrap(JToken.ReadFrom(kReader));
        }
    }

    private static JSONNode Wrap(JToken p_kToken)
    {
        if (p_kToken == null)
        {
            return m_kMissing;
        }
        return p_kToken.Type == JTokenType.Array ? new JSONArray(p_kToken) : new JSONNode(p_kToken);
    }

    // True for a missing node and for a JSON null
    private bool IsMissing
    {
        get { return m_kToken == null || m_kToken.Type == JTokenType.Null; }
    }

    public JSONNode this[string p_kKey]
    {
        get
        {
            JObject kObject = m_kToken as JObject;
            JToken kChild;
            return kObject != null && p_kKey != null && kObject.TryGetValue(p_kKey, out kChild) ? Wrap(kChild) : m_kMissing;
        }
    }

    public JSONNode this[int p_iIndex]
    {
        get
        {
            JArray kArray = m_kToken as JArray;
            return kArray != null && p_iIndex >= 0 && p_iIndex < kArray.Count ? Wrap(kArray[p_iIndex]) : m_kMissing;
        }
    }

    public string Value
    {
        get
        {
            if (IsMissing || m_kToken is JContainer)
            {
                return "";
            }
            // Strings give their raw text, numbers and booleans their JSON text
            return m_kToken.Type == JTokenType.String ? (string)m_kToken : m_kToken.ToString(Formatting.None);
        }
    }

    public JSONArray AsArray
    {
        get { return this as JSONArray; }
    }

    public int AsInt
    {
        get
        {
            double dResult;
            bool bNumeric = m_kToken != null && (m_kToken.Type == JTokenType.Integer || m_kToken.Type == JTokenType.Float || m_kToken.Type == JTokenType.String);
            return bNumeric && double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out dResult) ? (int)dResult : 0;
        }
    }

    public int Count
    {
        get
        {
            JContainer kContainer = m_kToken as JContainer;
            return kContainer != null ? kContainer.Count : 0;
        }
    }

    public static implicit operator string(JSONNode p_kNode)
    {
        return ReferenceEquals(p_kNode, null) ? null : p_kNode.Value;
    }

    private static bool IsNullLike(object p_kObject)
    {
        // Casts to object keep these checks from re-entering operator ==
        JSONNode kNode = p_kObject as JSONNode;
        return p_kObject == null || ((object)kNode != null && kNode.IsMissing);
    }

    public static bool operator ==(JSONNode p_kA, object p_kB)
    {
        if (IsNullLike(p_kB))
        {
            return IsNullLike(p_kA);
        }
        string kText = p_kB as string;
        if (kText != null)
        {
            return !IsNullLike(p_kA) && p_kA.Value == kText;
        }
        return ReferenceEquals(p_kA, p_kB);
    }

    public static bool operator !=(JSONNode p_kA, object p_kB)
    {
        return !(p_kA == p_kB);
    }

    public override bool Equals(object p_kOther)
    {
        return this == p_kOther;
    }

    public override int GetHashCode()
    {
        return IsMissing ? 0 : Value.GetHashCode();
    }

    public override string ToString()
    {
        return m_kToken == null ? "" : m_kToken.ToString(Formatting.None);
    }
}

public class JSONArray : JSONNode
{
    internal JSONArray(JToken p_kToken) : base(p_kToken)
    {
    }
}
