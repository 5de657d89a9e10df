/*
 * Maps a nullable headcount band to a French display label, and normalizes company setting values.
 * Two named settings become booleans, and every other setting is passed back as its raw string.
 * Both methods are static and keep no state.
 */
using System;
using NoteDeFraisPortable.Model;

namespace NoteDeFraisPortable.Helpers
{
    /// <summary>
    ///     Class that contains helpers for Intercom
    /// </summary>
    public static class IntercomHelpers
    {
        /// <summary>
        /// A null band, or any enum value not listed below, falls through the switch to null.
        /// </summary>
        public static string GetCompanyLeadEffectif(PotentialUsers? potentialUsers)
        {
            switch (potentialUsers)
            {
                case PotentialUsers.LessThan10:
                    return "Moins de 10 employés";

                case PotentialUsers.LessThan25:
                    return "10 à 24 employés";

                case PotentialUsers.LessThan50:
                    return "25 à 49 employés";

                case PotentialUsers.LessThan75:
                    return "50 à 74 employés";

                case PotentialUsers.LessThan100:
                    return "75 à 99 employés";

                case PotentialUsers.EqualOrMoreThan100:
                    return "100 employés et plus";
            }

            return null;
        }

        public static object PreprocessCompanySettingsValues(string companySetting, string companySettingValue)
        {
            // The comparison is exact and case-sensitive, so "hascdcconfiguration" is not treated
            // as one of the boolean settings.
            if ("HasCDCConfiguration".Equals(companySetting, StringComparison.InvariantCulture)
                || "HasLegalStorage".Equals(companySetting, StringComparison.InvariantCulture))
            {
                if (string.IsNullOrWhiteSpace(companySettingValue))
                {
                    return false;
                }
                else
                {
                    // TryParse accepts "True" or "false" in any case. Any other non-blank text,
                    // such as "abc", reaches the return true below.
                    if (Boolean.TryParse(companySettingValue, out var b))
                    {
                        return b;
                    }

                    // Presence of legacy configuration data means True
                    return true;
                }
            }

            // Other settings come back as their original string, which may be null, typed as
            // object.
            return companySettingValue;
        }
    }
}
