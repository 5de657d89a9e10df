using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace NoteDeFraisPortable.Model.Intercom
{
    /// <summary>
    /// Intercom sends its lists either as a plain array or wrapped in an object such as
    /// {"type":"tag.list","tags":[...]}: both are read into the list (the wrapper's array member).
    /// A list is written as a plain array.
    /// </summary>
    public class ListJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType.IsGenericType && objectType.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var token = JToken.Load(reader);
            if (token.Type == JTokenType.Object)
                token = ((JObject)token).Properties().Select(p => p.Value).FirstOrDefault(v => v.Type == JTokenType.Array);
            return token == null || token.Type == JTokenType.Null ? null : token.ToObject(objectType, serializer);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteStartArray();
            foreach (var item in (System.Collections.IEnumerable)value)
                serializer.Serialize(writer, item);
            writer.WriteEndArray();
        }
    }
}
