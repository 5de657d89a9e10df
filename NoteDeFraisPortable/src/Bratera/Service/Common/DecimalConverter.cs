using System;
using System.Globalization;
using Newtonsoft.Json;

namespace Bratera.Service.Common
{
    /// <summary>
    /// Reads a decimal written as a JSON number or as a numeric string (invariant culture; empty or
    /// null gives null) and writes it back as a plain JSON number.
    /// </summary>
    public class DecimalConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(decimal) || objectType == typeof(decimal?);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null || reader.TokenType == JsonToken.String && string.IsNullOrWhiteSpace((string)reader.Value))
                return objectType == typeof(decimal) ? 0m : (decimal?)null;
            if (reader.TokenType == JsonToken.String)
                return decimal.Parse((string)reader.Value, NumberStyles.Float, CultureInfo.InvariantCulture);
            return Convert.ToDecimal(reader.Value, CultureInfo.InvariantCulture);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null)
                writer.WriteNull();
            else
                writer.WriteValue((decimal)value);
        }
    }
}
