/*
 * Holds the shape that currency records are read into from JSON, and string constants for
 * three-letter currency codes and one currency name. CurrencyFromJson is a plain property bag that
 * a deserializer fills, while the constant classes give fixed upper-case values to compare
 * against.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bratera.Foundations.Globalization
{
    public class CurrencyFromJson
    {
        public string Code { get; set; }
        /// <summary>
        /// Name maps one string to another, so a currency can carry several names under different
        /// keys.
        /// </summary>
        public Dictionary<string, string> Name { get; set; }
        /// <summary>
        /// Each country is its own string-to-string map, not a typed record.
        /// </summary>
        public List<Dictionary<string, string>> Countries { get; set; }
        /// <summary>
        /// Popularity is kept as text, so any ordering by it compares strings, not numbers.
        /// </summary>
        public string Popularity { get; set; }
        /// <summary>
        /// Digits is nullable, so a record that lacks it stays null rather than becoming 0.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public int? Digits { get; set; }
    }

    public static class CurrencyCodes
    {
        public const string ARS = "ARS";
        public const string AUD = "AUD";
        public const string BRL = "BRL";
        public const string CAD = "CAD";
        public const string CHF = "CHF";
        public const string CNY = "CNY"; //Yuan
        public const string CDF = "CDF"; //Congo
        public const string CZK = "CZK";
        public const string EUR = "EUR";
        public const string XPF = "XPF";
        public const string GBP = "GBP";
        public const string HKD = "HKD";
        public const string HRK = "HRK";
        public const string JPY = "JPY";
        public const string KRW = "KRW";
        public const string MAD = "MAD";
        public const string NOK = "NOK";
        public const string NZD = "NZD";
        public const string PLN = "PLN";
        public const string SGD = "SGD";
        public const string THB = "THB";
        public const string TND = "TND";
        public const string USD = "USD";
        public const string AED = "AED";
        public const string JOD = "JOD";
        public const string BHD = "BHD";
        public const string GHS = "GHS";
        public const string VND = "VND";
        public const string SEK = "SEK";
        public const string DKK = "DKK";//Danish
    }
    /// <summary>
    /// Holds only one name, written in upper case like the codes above.
    /// </summary>
    public static class CurrencyNames
    {
        public const string Dollar = "DOLLAR";
    }
}
