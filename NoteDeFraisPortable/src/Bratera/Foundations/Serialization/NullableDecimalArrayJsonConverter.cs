/*
 * Reads a JSON array of decimals that may hold nulls into a decimal[], turning each null into 0,
 * so [1.5, null, 2] becomes {1.5, 0, 2}; writing is left to Json.NET because CanWrite is false.
 */
using System;
using Newtonsoft.Json;

namespace Bratera.Foundations.Serialization {
	public class NullableDecimalArrayJsonConverter : JsonConverter {
		public override bool CanRead {
			get { return true; }
		}

		public override bool CanWrite {
			get { return false; }
		}

		public override bool CanConvert(Type objectType) {
			return objectType == typeof ( decimal[] );
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
			if (reader.TokenType != JsonToken.StartArray && reader.TokenType != JsonToken.Integer && reader.TokenType != JsonToken.Null)
				throw new JsonSerializationException("Unexpected token type: " + reader.TokenType);

			// A null token deserializes to a null array, which the length fallback then turns into
			// an empty array rather than null.
			decimal?[] arryWithNullableDecimals = serializer.Deserialize<decimal?[]>(reader);
			decimal[] arryToReturn = new decimal[arryWithNullableDecimals?.Length ?? 0];

			for (int i = 0; i < arryToReturn.Length; i++)
				// Simply do a GetValueOrDefault() on a nullable value
				arryToReturn[i] = arryWithNullableDecimals?[i] ?? 0.0M;

			return arryToReturn;
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
			throw new NotSupportedException();
		}
	}
}
