/*
 * Validates postcodes for GB, FR and TN against lazily built regexes. A missing postcode, a
 * missing country or any other country is accepted.
 */
using System;
using System.Text.RegularExpressions;

namespace Bratera.Helpers
{
    public static class ZipCodeManager
    {
        public static bool ValidateZipCode(string postcode, string countryCode)
        {
            if (string.IsNullOrEmpty(postcode) || string.IsNullOrEmpty(countryCode))
                return true;

            // Country codes compare case-insensitively, so "gb" uses the GB rule.
            switch (countryCode.ToUpperInvariant())
            {
                case "GB":
                    return GreatBritainZipCodeRegex.Value.Match(postcode).Success;
                case "FR":
                    // "75001" (length 5) and "F-75001" (length 7) pass, and "2A004" passes through
                    // the 2A branch.
                    return postcode.Length >= 5 && postcode.Length <= 7 && FrenchZipCodeRegex.Value.Match(postcode).Success;
                case "TN":
                    return postcode.Length == 4 && TunisiaZipCodeRegex.Value.Match(postcode).Success;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Needs exactly one space before the inward part, e.g. "SW1A 1AA". IgnoreCase accepts
        /// lower-case letters everywhere.
        /// </summary>
        public static readonly Lazy<Regex> GreatBritainZipCodeRegex = new Lazy<Regex>(() => new Regex(@"^[A-Za-z]{1,2}[0-9Rr][0-9A-Za-z]? [0-9][ABD-HJLNP-UW-Zabd-hjlnp-uw-z]{2}$", RegexOptions.CultureInvariant | RegexOptions.IgnoreCase));                                                        //With Space, Caps or not,    
        public static readonly Lazy<Regex> FrenchZipCodeRegex        = new Lazy<Regex>(() => new Regex(@"^(F-)?((2[A|B])|[0-9]{2})[0-9]{3}$", RegexOptions.CultureInvariant | RegexOptions.IgnoreCase));                                                                                     //With F-, Without Space, Starting with A or B, not case sensitive F.-, Meaning with or without F.- and starting with 2A or 2B
        public static readonly Lazy<Regex> TunisiaZipCodeRegex       = new Lazy<Regex>(() => new Regex(@"^[0-9]{4}$", RegexOptions.CultureInvariant | RegexOptions.IgnoreCase));                                                                                                                               //all is number, without any spaces.
    }
}
