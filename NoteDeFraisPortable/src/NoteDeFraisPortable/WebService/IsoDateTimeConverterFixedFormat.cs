/*
 * Json.NET date converter that writes dates with milliseconds and a literal trailing Z.
 */
using Newtonsoft.Json.Converters;

namespace NoteDeFraisPortable.WebService
{
    public class IsoDateTimeConverterFixedFormat : IsoDateTimeConverter
    {
        public IsoDateTimeConverterFixedFormat()
        {
            DateTimeFormat = "yyyy-MM-ddTHH:mm:ss.fffZ";
        }
    }
}
