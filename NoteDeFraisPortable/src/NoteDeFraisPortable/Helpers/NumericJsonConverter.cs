/*
 * Writes decimal, double and float values as raw JSON numbers formatted with the invariant
 * culture, so the decimal separator is always a dot whatever the current culture; null is written
 * by the serializer as a JSON null, and reading is handed back to the serializer.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace NoteDeFraisPortable.Helpers {
	public class NumericJsonConverter : JsonConverter {
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
			// A decimal keeps its scale, so 1.50m is written as 1.50, not 1.5.
			if (value == null)
				serializer.Serialize(writer, value);
			else if (value is decimal || value is decimal?)
				writer.WriteRawValue(((decimal)value).ToString(CultureInfo.InvariantCulture));
			else if (value is double || value is double?)
				writer.WriteRawValue(((double)value).ToString(CultureInfo.InvariantCulture));
			else if (value is float || value is float?)
				writer.WriteRawValue(((float)value).ToString(CultureInfo.InvariantCulture));
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
			return serializer.Deserialize(reader, objectType);
		}

		public override bool CanConvert(Type objectType) {
			return
				objectType == typeof(decimal)  || objectType == typeof(decimal?)  ||
				objectType == typeof(double)   || objectType == typeof(double?)   ||
				objectType == typeof(float)    || objectType == typeof(float?);
		}

	}
}
