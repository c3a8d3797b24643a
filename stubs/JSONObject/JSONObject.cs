// Stand-in for the JSONObject plug-in: a JSON value that is built field by field, parsed from text,
// indexed by key or position and written back as compact JSON. Kept as a Newtonsoft.Json JToken.
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class JSONObject
{
    private JToken token;

    /// <summary>An empty object, {}.</summary>
    public JSONObject()
    {
        token = new JObject();
    }

    /// <summary>Parses JSON text; empty text gives a null value.</summary>
    public JSONObject(string json)
    {
        if (string.IsNullOrWhiteSpace(json))
        {
            token = JValue.CreateNull();
            return;
        }
        using (JsonTextReader reader = new JsonTextReader(new StringReader(json)))
        {
            reader.DateParseHandling = DateParseHandling.None;
            reader.FloatParseHandling = FloatParseHandling.Double;
            token = JToken.ReadFrom(reader);
        }
    }

    private JSONObject(JToken token)
    {
        this.token = token;
    }

    public void AddField(string name, string value)
    {
        Set(name, value == null ? JValue.CreateNull() : new JValue(value));
    }

    public void AddField(string name, int value)
    {
        Set(name, new JValue(value));
    }

    public void AddField(string name, float value)
    {
        // Through the float's own shortest text, so 0.1f is written 0.1 and not 0.100000001490116.
        Set(name, new JValue(double.Parse(value.ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture)));
    }

    public void AddField(string name, JSONObject value)
    {
        Set(name, value == null ? JValue.CreateNull() : value.token);
    }

    /// <summary>The field of that name, or null when there is none.</summary>
    public JSONObject this[string name]
    {
        get
        {
            JObject obj = token as JObject;
            if (obj == null)
            {
                return null;
            }
            JToken field;
            return obj.TryGetValue(name, out field) ? new JSONObject(field) : null;
        }
    }

    /// <summary>The element at that position of an array, or the value of the field at that position of an object.</summary>
    public JSONObject this[int index]
    {
        get
        {
            JArray array = token as JArray;
            if (array != null)
            {
                return index >= 0 && index < array.Count ? new JSONObject(array[index]) : null;
            }
            JObject obj = token as JObject;
            if (obj != null)
            {
                int position = 0;
                foreach (JProperty property in obj.Properties())
                {
                    if (position++ == index)
                    {
                        return new JSONObject(property.Value);
                    }
                }
            }
            return null;
        }
    }

    /// <summary>Compact JSON text.</summary>
    public override string ToString()
    {
        return token.ToString(Formatting.None);
    }

    private void Set(string name, JToken value)
    {
        JObject obj = token as JObject;
        if (obj == null)
        {
            if (token.Type != JTokenType.Null)
            {
                throw new System.InvalidOperationException("AddField on a JSON " + token.Type + ", not an object");
            }
            // A null value becomes an object when it is given a field.
            obj = new JObject();
            ReplaceToken(obj);
        }
        obj[name] = value;
    }

    private void ReplaceToken(JToken replacement)
    {
        if (token.Parent != null)
        {
            token.Replace(replacement);
        }
        token = replacement;
    }
}
