/*
 * Converts objects to and from JSON, DataContract XML, XmlSerializer XML and MessagePack as chosen
 * by SerializationType, plus JSON helpers for cloning, comparing, pretty-printing, files, streams,
 * dates and enums. JSON writes go through JsonSerializeToBytes with two custom converters, while
 * JSON reads use Json.NET defaults, so the converters shape only the output. The private
 * DoFromBinary and DoFromString pass text and byte forms to each other through UTF-8.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using MessagePack;
using MessagePack.Resolvers;
using Newtonsoft.Json;

namespace NoteDeFraisPortable.Helpers
{
	/// <summary>
	/// Only the first four members are distinct; every other member equals Json, so each switch
	/// case for Json also handles all of them.
	/// </summary>
	public enum SerializationType
	{
		Xml,
		Json,
	    XmlWithXmlSerializer,
	    MessagePack,
	    JSON = Json,
	    REST = Json,
	    JsonDataContract = Json,
	    Xaml = Json,
	    Default = Json,
	    SystemTextJson = Json,
	    ServiceEncoding = Json,
	    Newtonsoft = Json,
	    DotNetIndentedSerialization = Json,
	    Binary = Json,
	    JsonNet = Json,
	}

    /// <summary>
    /// Please note that unless a parameter or method is tagged as obsolete, use it in production code
    /// </summary>
	public static class SerializationHelpers
	{
        public const string DefaultNamespace = "http://schemas.datacontract.org/2014/01/GarvoDexData";
        public const string ServiceNamespace = "http://schemas.datacontract.org/2014/01/GarvoDexService";
        public const string NoNamespace = "";

        /// <summary>
        /// Json and XmlWithXmlSerializer bytes are decoded as UTF-8 and finished in DoFromString,
        /// Xml is read here, and any other value gives default(T).
        /// </summary>
        private static T DoFromBinary<T>(byte[] serializedObject, SerializationType serializationType) 
        {
	        switch (serializationType) 
            {
	        case SerializationType.Json:
	            return DoFromString<T>(Encoding.UTF8.GetString(serializedObject, 0, serializedObject.Length), serializationType);
	        case SerializationType.Xml:
	            using(var stream = new MemoryStream(serializedObject)) 
                {
	                var deserializer = new DataContractSerializer(typeof(T));
	                return (T)deserializer.ReadObject(stream);
	            }
	        case SerializationType.XmlWithXmlSerializer:
	            return DoFromString<T>(Encoding.UTF8.GetString(serializedObject, 0, serializedObject.Length), serializationType);
	        // The contractless resolver reads types without MessagePack attributes, private
	        // members included.
	        case SerializationType.MessagePack:
	            // Members are keyed by name ([DataMember] names where the type has a data contract).
	            return MessagePackSerializer.Deserialize<T>(serializedObject, ContractlessStandardResolverAllowPrivate.Options);
	        }

	        return default(T);
        }

        /// <summary>
        /// Xml text is encoded to UTF-8 and read in DoFromBinary, the reverse of its Json hop, so
        /// the two never call each other in a loop; MessagePack has no text path and returns
        /// default(T).
        /// </summary>
        private static T DoFromString<T>(string serializedString, SerializationType serializationType) 
        {
	        switch (serializationType) 
            {
	        case SerializationType.Json:
	            return JsonConvert.DeserializeObject<T>(serializedString);
	        case SerializationType.Xml:
	            return DoFromBinary<T>(Encoding.UTF8.GetBytes(serializedString), serializationType);
	        case SerializationType.XmlWithXmlSerializer:
	            var serializer = new System.Xml.Serialization.XmlSerializer(typeof(T));

                var reader = new StringReader(serializedString);
	            return (T)serializer.Deserialize(reader);
	        default:
	            return default(T);
	        }
        }

		/// <summary>
		/// Writes into the caller's stream and leaves it open; both XML serializers use the runtime
		/// type, so a derived object is written with its own members.
		/// </summary>
		private static void SerializeToStream(object serializableObject, Stream ms, SerializationType serializationType)
		{
			switch (serializationType)
			{
				case SerializationType.Json:
					var jsonBytes = JsonSerializeToBytes(serializableObject);
					ms.Write(jsonBytes, 0, jsonBytes.Length);
					break;
				case SerializationType.Xml:
					var dcSerializer = new DataContractSerializer(serializableObject.GetType());
					dcSerializer.WriteObject(ms, serializableObject);
					break;
				case SerializationType.XmlWithXmlSerializer:
					var xmlSerializer = new System.Xml.Serialization.XmlSerializer(serializableObject.GetType());
					xmlSerializer.Serialize(ms, serializableObject);
					break;
			}
		}

		/// <summary>
		/// Dates are written in ISO 8601 converted to UTC, a member leading back to an object
		/// already being written is skipped instead of throwing, and every IDictionary and every
		/// decimal, double or float goes through the added converters.
		/// </summary>
		private static byte[] JsonSerializeToBytes(object serializableObject, bool escapeNonASCII = false) 
		{
			var jsonSettings = new JsonSerializerSettings
			                   	{
			                   		DateFormatHandling = DateFormatHandling.IsoDateFormat,
			                   		DateTimeZoneHandling = DateTimeZoneHandling.Utc,
                                    ReferenceLoopHandling = ReferenceLoopHandling.Ignore
			                   	};

			if (escapeNonASCII)
				jsonSettings.StringEscapeHandling = StringEscapeHandling.EscapeNonAscii;

            // Create jsonSettings. Needed with dictionaries that aren't recognised by JsonConvert because they've implemented IDictionary but not IDictionary<TKey, TValue>
            jsonSettings.Converters.Add(new DictionaryAsArrayJsonConverter());
            jsonSettings.Converters.Add(new NumericJsonConverter());

			var jsonString = JsonConvert.SerializeObject(serializableObject, jsonSettings);
			var serialized = Encoding.UTF8.GetBytes(jsonString);

			return serialized;
		}

	    /// <param name="escapeNonASCII">See Newtonsoft.Json.StringEscapeHandling .EscapeNonAscii</param>
	    public static string ToSerializedString(this Object serializableObject, SerializationType serializationType = SerializationType.Json, bool escapeNonASCII = false)
	    {
            // Null input gives null, not an empty string.
            if(serializableObject == null) return null;
            var unicodeBytes = ToBinary(serializableObject, serializationType, escapeNonASCII);
            return Encoding.UTF8.GetString(unicodeBytes, 0, unicodeBytes.Length);
	    }

		public static byte[] ToBinary(this Object serializableObject, SerializationType serializationType, bool escapeNonASCII = false) 
		{
			// escapeNonASCII matters only for Json; null input or a type outside the four cases
			// returns null.
			if (serializableObject != null) {
				switch( serializationType ) {
				case SerializationType.Json:
					return JsonSerializeToBytes(serializableObject, escapeNonASCII);
				case SerializationType.Xml:
				case SerializationType.XmlWithXmlSerializer:
					using(var ms = new MemoryStream()) {
						SerializeToStream(serializableObject, ms, serializationType);
						return ms.ToArray();
					}
				case SerializationType.MessagePack:
					return MessagePackSerializer.Serialize(serializableObject.GetType(), serializableObject, ContractlessStandardResolverAllowPrivate.Options);
				}
			}
			return null;
		}

        public static T FromSerializedString<T>(this string serializedObject, SerializationType serializationType = SerializationType.Json)
        {
            // Null, empty or whitespace text returns default(T) without calling any serializer.
            if(string.IsNullOrWhiteSpace(serializedObject)) return default(T);
            return DoFromString<T>(serializedObject, serializationType);
        }

        public static T FromBinary<T>(this byte[] serializedObject, SerializationType serializationType = SerializationType.Json) 
        {
            // A null or empty array returns default(T) without calling any serializer.
            if (serializedObject == null || serializedObject.Length == 0) return default(T);
	        return DoFromBinary<T>(serializedObject, serializationType);
        }

        /// <summary>
        /// Deep-copies through a JSON round trip, so only members Json.NET writes and can set again
        /// survive, and an object referenced twice in the graph comes back as two copies.
        /// </summary>
        public static T CloneWithSerialization<T>(this T serializableObject) where T : class 
        {
            if (serializableObject == null) 
            {
	            return null;
	        }
            return serializableObject.ToSerializedString(SerializationType.Json).FromSerializedString<T>(SerializationType.Json);
        }

        /// <summary>
        /// Reads the source's JSON as a different type, matching members by name; members of T
        /// without a match keep their defaults.
        /// </summary>
        public static T CloneWithSerialization<T, TV>(this TV serializableObject) where T : class where TV : class
        {
            if (serializableObject == null) 
            {
	            return null;
	        }
            return serializableObject.ToSerializedString(SerializationType.Json).FromSerializedString<T>(SerializationType.Json);
        }

        public static T2 CloneWithSerialization<T, T2>(this T serializableObject) where T : class where T2 : class 
        {
            if (serializableObject == null) {
	            return null;
	        }
            return serializableObject.ToSerializedString(SerializationType.Json).FromSerializedString<T2>(SerializationType.Json);
        }

        public static bool EquateWithSerialization<T>(this T serializableObject, T otherSerializableObject) where T : class
        {
            // Two nulls are equal and one null is not; otherwise equality means identical JSON
            // text, which depends on member and dictionary order and ignores members Json.NET
            // skips.
            if(serializableObject == null || otherSerializableObject == null) return serializableObject == otherSerializableObject;
            if(ReferenceEquals(serializableObject, otherSerializableObject)) return true;
            return serializableObject.ToSerializedString(SerializationType.Json) == 
                otherSerializableObject.ToSerializedString(SerializationType.Json);
        }

        /// <summary>
        /// Copies every token into an indented writer; null input throws ArgumentNullException from
        /// StringReader and invalid JSON throws from the reader.
        /// </summary>
        public static string JsonPrettify(string json)
        {
            using (var stringReader = new StringReader(json))
            using (var stringWriter = new StringWriter())
            {
                var jsonReader = new JsonTextReader(stringReader);
                var jsonWriter = new JsonTextWriter(stringWriter) { Formatting = Formatting.Indented, };
                jsonWriter.WriteToken(jsonReader);
                return stringWriter.ToString();
            }
        }
        /// <summary>
        /// Disposing the StreamReader also closes the caller's stream, and default serializer
        /// settings are used.
        /// </summary>
        public static T DeserializeFromStream<T>(this Stream stream)
        {
            var serializer = new JsonSerializer();

            using (var sr = new StreamReader(stream))
            using (var reader = new JsonTextReader(sr))
            {
                return serializer.Deserialize<T>(reader);
            }
        }
        public static DateTime? ParseStringToDateTime(this string dateTimeStr)
        {
            DateTime dt;
            // Text without an offset is taken as UTC and text with one is converted, so
            // 10:00+02:00 gives 08:00 UTC; empty or unparsable text gives null.
            if (!string.IsNullOrWhiteSpace(dateTimeStr) && DateTime.TryParse(dateTimeStr, CultureInfo.InvariantCulture,
                DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out dt))
            {
                return dt;
            }
            return null;
        }
        public static T? ParseStringToEnum<T>(string enumAsString, T? enumDefaultValue) where T : struct
        {
            T enumValue;
            // This TryParse is case-sensitive and also accepts a numeric string such as "3" even
            // if no member has that value.
            if (!string.IsNullOrWhiteSpace(enumAsString) && Enum.TryParse(enumAsString, out enumValue))
            {
                return enumValue;
            }
            return enumDefaultValue;
        }

        /// <summary>
        /// Unlike JsonSerializeToBytes, null members are left out and non-ASCII text is never
        /// escaped; StreamWriter replaces any existing file.
        /// </summary>
        public static void ToSerializedJsonFile(this object serializableObject, string fileName)
        {
            var jsonSettings = new JsonSerializerSettings
            {
                DateFormatHandling = DateFormatHandling.IsoDateFormat,
                DateTimeZoneHandling = DateTimeZoneHandling.Utc,
                ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
                NullValueHandling = NullValueHandling.Ignore
            };

            // Create jsonSettings. Needed with dictionaries that aren't recognised by JsonConvert because they've implemented IDictionary but not IDictionary<TKey, TValue>
            jsonSettings.Converters.Add(new DictionaryAsArrayJsonConverter());
            jsonSettings.Converters.Add(new NumericJsonConverter());
            var jsonSerializer = JsonSerializer.Create(jsonSettings);
            using (var sw = new StreamWriter(fileName))
            using (var jtw = new JsonTextWriter(sw))
            {
                jsonSerializer.Serialize(jtw, serializableObject);
            }
        }

        /// <summary>
        /// Reads the whole file and uses Json.NET defaults, so the converters used by
        /// ToSerializedJsonFile are not applied.
        /// </summary>
        public static T ParseJsonFile<T>(string path)
        {
            using (var r = new StreamReader(path))
            {
                var json = r.ReadToEnd();
                return JsonConvert.DeserializeObject<T>(json);
            }

        }
    }
}
