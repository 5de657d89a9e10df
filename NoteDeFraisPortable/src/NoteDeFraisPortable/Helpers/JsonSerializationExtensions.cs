using System;
using Newtonsoft.Json;

namespace NoteDeFraisPortable.Helpers
{
    public static class JsonSerializationExtensions
    {
        /// <summary>
        /// The object as JSON, or null when it cannot be serialized.
        /// </summary>
        public static string JsonSerializeOrDefault(this object value)
        {
            try
            {
                return JsonConvert.SerializeObject(value);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
