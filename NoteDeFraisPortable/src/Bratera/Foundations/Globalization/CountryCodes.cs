using System;

namespace Bratera.Foundations.Globalization
{
    /// <summary>
    /// Country codes the mileage and VAT rules single out.
    /// </summary>
    public static class CountryCodes
    {
        public const string SwitzerlandCode = CountryCode.CH;

        public const string SpainCode = CountryCode.ES;

        public const string SwedenCode = CountryCode.SE;

        /// <summary>
        /// France and Monaco share the French rules (case is ignored; null is neither).
        /// </summary>
        public static bool IsFranceOrMonaco(this string countryCode)
        {
            return string.Equals(countryCode, CountryCode.FR, StringComparison.OrdinalIgnoreCase)
                || string.Equals(countryCode, CountryCode.MC, StringComparison.OrdinalIgnoreCase);
        }
    }
}
