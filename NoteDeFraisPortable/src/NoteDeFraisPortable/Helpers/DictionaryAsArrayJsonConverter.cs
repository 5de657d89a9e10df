/*
 * Writes any IDictionary as a JSON object whose property names are the keys formatted with the
 * invariant culture and whose values go through the serializer. Reading expects an array of
 * alternating keys and values instead, so ["a", 1, "b", 2] becomes a:1, b:2.
 */
using System;
using System.Collections;
using System.Globalization;
using Newtonsoft.Json;

namespace NoteDeFraisPortable.Helpers {
	public class DictionaryAsArrayJsonConverter : JsonConverter {
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
			IDictionary dictionary = (IDictionary)value;

			writer.WriteStartObject();

			var enu = dictionary.GetEnumerator();

			while(enu.MoveNext()) {
				writer.WritePropertyName(Convert.ToString(enu.Key, CultureInfo.InvariantCulture));

				serializer.Serialize(writer, enu.Value);
			}

			writer.WriteEndObject();
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
			if (!CanConvert(objectType))
				throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "This converter is not for {0}.", objectType));


			Type keyType = null;
			Type valueType = null;

			IDictionary result;

			// Generic types get a Dictionary<,> with the same key and value types; other types
			// need a parameterless constructor and leave keyType and valueType null, so their
			// entries are read with no target type.
			if (objectType.IsGenericType) {
				keyType = objectType.GetGenericArguments()[0];
				valueType = objectType.GetGenericArguments()[1];

				Type dictType = typeof(System.Collections.Generic.Dictionary<,>)
					.MakeGenericType(new Type[] {keyType, valueType});

				result = (IDictionary)Activator.CreateInstance(dictType);
			} else {
				result = (IDictionary)Activator.CreateInstance(objectType);
			}

			if (reader.TokenType == JsonToken.Null) return null;

			// This is the depth of the opening array, so only its own EndArray ends the loop and
			// brackets of nested arrays are skipped.
			var startDepth = reader.Depth;

			while (reader.Read()) {
				if (reader.TokenType == JsonToken.EndArray) {
					if (reader.Depth == startDepth)
						return result;
					continue;
				}

				var key = serializer.Deserialize(reader, keyType);

				// Moves from the last token of the key to the start of its value.
				reader.Read();

				var val = serializer.Deserialize(reader, valueType);

				result.Add(key, val);
			}

			return result;
		}

		public override bool CanConvert(Type objectType) {
			return typeof(IDictionary).IsAssignableFrom(objectType);
		}
	}
}
