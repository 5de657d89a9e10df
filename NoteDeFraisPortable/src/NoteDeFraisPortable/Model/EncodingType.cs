/*
 * Enumerates text encodings, written to JSON as names; UTF16 shares Unicode's value 3.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace NoteDeFraisPortable.Model
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum EncodingType
    {
        Default,
        UTF7,
        BigEndianUnicode,
        Unicode,
        ASCII,
        UTF8,
        UTF32,
        UTF8WithoutBOM,
        UTF16 = Unicode,
    }
}
