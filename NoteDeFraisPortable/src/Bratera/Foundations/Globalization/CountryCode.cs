/*
 * Gives two-letter country codes as string constants, listed alphabetically, so callers name a
 * code through a member instead of writing a literal. Each value is the member's own name, so
 * CountryCode.FR and nameof(CountryCode.FR) give the same string "FR". Only the codes listed here
 * exist as members; any other code must be written as a literal.
 */
namespace Bratera.Foundations.Globalization
{
    /// <summary>
    /// Two-letter ISO 3166 country codes; each value equals its member name.
    /// </summary>
    public static class CountryCode
    {
        /// <summary>
        /// The members are const, so the compiler copies their values into calling assemblies.
        /// Changing a value therefore needs those callers rebuilt.
        /// </summary>
        public const string AE = "AE";
        public const string AR = "AR";
        public const string AT = "AT";
        public const string AU = "AU";
        public const string BE = "BE";
        public const string BG = "BG";
        public const string BL = "BL";
        public const string BR = "BR";
        public const string CA = "CA";
        public const string CH = "CH";
        public const string CP = "CP";
        public const string CY = "CY";
        public const string CZ = "CZ";
        public const string DE = "DE";
        public const string DK = "DK";
        public const string EE = "EE";
        public const string ES = "ES";
        public const string FI = "FI";
        public const string FR = "FR";
        public const string GB = "GB";
        public const string GP = "GP";
        public const string GR = "GR";
        public const string HR = "HR";
        public const string HU = "HU";
        public const string IE = "IE";
        /// <summary>
        /// IN and NO are valid identifiers because C# keywords are lowercase and case-sensitive.
        /// </summary>
        public const string IN = "IN";
        public const string IT = "IT";
        public const string JP = "JP";
        public const string LT = "LT";
        public const string LU = "LU";
        public const string LV = "LV";
        public const string MA = "MA";
        public const string MC = "MC";
        public const string MF = "MF";
        public const string MQ = "MQ";
        public const string MT = "MT";
        public const string NC = "NC";
        public const string NL = "NL";
        public const string NO = "NO";
        public const string NZ = "NZ";
        public const string PF = "PF";
        public const string PL = "PL";
        public const string PM = "PM";
        public const string PT = "PT";
        public const string RE = "RE";
        public const string RO = "RO";
        public const string SE = "SE";
        public const string SG = "SG";
        public const string SI = "SI";
        public const string SK = "SK";
        public const string SN = "SN";
        public const string TF = "TF";
        public const string TN = "TN";
        public const string US = "US";
        /// <summary>
        /// Values are uppercase. An ordinal comparison such as "us" == CountryCode.US is false, so
        /// input in another case must be normalised before comparing.
        /// </summary>
        public const string WF = "WF";
    }
}
