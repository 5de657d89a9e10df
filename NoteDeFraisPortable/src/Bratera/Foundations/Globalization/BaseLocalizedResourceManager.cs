/*
 * Maps a user language code, and optionally a company country, to one of a fixed set of static
 * CultureInfo objects, and turns escaped newline text into real line breaks. The cultures are
 * built once when the class is first used, and the same instances are returned to every caller.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;

namespace Bratera.Foundations.Globalization {
    public class BaseLocalizedResourceManager {

        /// <summary>
        /// Two-letter codes in lowercase, the same form that GetCultureInfo compares against after
        /// lowering its input.
        /// </summary>
        public static readonly string[] AcceptedLanguages = 
            new[]{"EN".ToLowerInvariant(), "FR".ToLowerInvariant(),"ES".ToLowerInvariant(), "PT".ToLowerInvariant(), "IT".ToLowerInvariant(), "NL".ToLowerInvariant(), "DE".ToLowerInvariant(),
            "PL".ToLowerInvariant(), "SV".ToLowerInvariant() };

        private static CultureInfo[] allAvailableCultures = new[]
        {
            frFrCulture,
            enUsCulture,
            esEsCulture,
            ptPtCulture,
            nlNLCulture,
            deDECulture,
            itITCulture,
            plPLCulture,
            frChCulture
        };

        private static CultureInfo frFrCulture = new CultureInfo("fr-FR");
        private static CultureInfo enUsCulture = new CultureInfo("en-US");
        private static CultureInfo esEsCulture = new CultureInfo("es-ES");
        private static CultureInfo ptPtCulture = new CultureInfo("pt-PT");
        private static CultureInfo nlNLCulture = new CultureInfo("nl-NL");
        private static CultureInfo deDECulture = new CultureInfo("de-DE");
        private static CultureInfo itITCulture = new CultureInfo("it-IT");
        private static CultureInfo plPLCulture = new CultureInfo("pl-PL");
        private static CultureInfo svSECulture = new CultureInfo("sv-SE");
        /// <summary>
        /// French culture with en-US number formatting; the format object is cloned, so changing it
        /// leaves enUsCulture untouched.
        /// </summary>
        private static CultureInfo frChCulture = new CultureInfo("fr-FR")
        {
            NumberFormat = (NumberFormatInfo)enUsCulture.NumberFormat.Clone()
        };

        /// <summary>
        /// Replaces the two-character text backslash-n with a line feed: the six characters ab\ncd
        /// become ab, a line break, cd. A null input throws.
        /// </summary>
        public string ConvertNewLine(string input) {
            return input.Replace("\\n", "\n");
        }

        /// <summary>
        /// The language match ignores case, so FR and fr give the same result. An empty or unlisted
        /// code throws KeyNotFoundException, which names the input as it was passed.
        /// </summary>
        public static CultureInfo GetCultureInfo(string userLanguage, string companyCountry = null)
        {
            switch (userLanguage?.ToLowerInvariant())
            {
                case null:
                    return null;
                case "fr":
                    // French is the only language that depends on the country: ch or CH selects
                    // frChCulture, and any other value, including null, gives frFrCulture.
                    return (companyCountry?.ToUpperInvariant() == "CH" ? frChCulture : frFrCulture);
                case "en":
                    return enUsCulture;
                case "it":
                    return itITCulture;
                case "pl":
                    return plPLCulture;
                case "pt":
                    return ptPtCulture;
                case "es":
                    return esEsCulture;
                case "de":
                    return deDECulture;
                case "nl":
                    return nlNLCulture;
                case "sv":
                    return svSECulture;
                default:
                    throw new KeyNotFoundException(string.Format(CultureInfo.InvariantCulture, "Unknown language '{0}'", userLanguage));
            }
        }
    }
}
