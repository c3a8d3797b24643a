// Stand-in for the JsonFx JSON reader: Deserialize<T> on Newtonsoft.Json. As JsonFx does for the
// notes, a JSON number read into a string field becomes its invariant text (0.5 -> "0.5").
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace JsonFx.Json
{
    public class JsonReader
    {
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            Culture = CultureInfo.InvariantCulture,
            DateParseHandling = DateParseHandling.None,
            FloatParseHandling = FloatParseHandling.Double,
            Converters = { new PlainTextConverter() },
        };

        public static T Deserialize<T>(string value)
        {
            return JsonConvert.DeserializeObject<T>(value, settings);
        }

        /// <summary>Reads strings as they are, and numbers and booleans as their invariant text.</summary>
        private class PlainTextConverter : JsonConverter
        {
            public override bool CanWrite
            {
                get { return false; }
            }

            public override bool CanConvert(Type objectType)
            {
                return objectType == typeof(string);
            }

            public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                switch (reader.TokenType)
                {
                    case JsonToken.Null:
                    case JsonToken.Undefined:
                        return null;
                    case JsonToken.Float:
                        return ((double)reader.Value).ToString("R", CultureInfo.InvariantCulture);
                    case JsonToken.Integer:
                        return Convert.ToString(reader.Value, CultureInfo.InvariantCulture);
                    case JsonToken.Boolean:
                        return (bool)reader.Value ? "true" : "false";
                    case JsonToken.String:
                        return (string)reader.Value;
                    default:
                        throw new JsonSerializationException("Cannot read " + reader.TokenType + " as text at " + reader.Path);
                }
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                throw new NotSupportedException();
            }
        }
    }
}
