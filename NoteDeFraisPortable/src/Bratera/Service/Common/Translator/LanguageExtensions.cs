/*
 * Converts Language values to display names and two-letter codes, and codes back to Language
 * values, through three static dictionaries. The code lookups throw ArgumentException for unknown
 * entries instead of returning a default.
 */
using System;
using System.Collections.Generic;

namespace Bratera.Service.Common.Translator
{
    public static class LanguageExtensions
    {
        /// <summary>
        /// Public and mutable. It has no Czech entry, unlike the two code tables.
        /// </summary>
        public static Dictionary<Language, string> languagesNames = new Dictionary<Language, string> {
            { Language.French, "French"},
            { Language.English, "English"},
            { Language.German, "German" },
            { Language.Spanish, "Spanish"},
            { Language.Italian, "Italian"},
            { Language.Portuguese, "Portuguese"},
            { Language.Dutch, "Dutch"},
            {Language.Polish, "Polish"},
            {Language.Swedish, "Swedish"}
        };

        private static Dictionary<Language, string> languageCodes = new Dictionary<Language, string> {
            { Language.French, "fr"},
            { Language.English, "en"},
            { Language.Spanish, "es" },
            { Language.German, "de"},
            { Language.Czech, "cs"},
            { Language.Italian, "it"},
            { Language.Portuguese, "pt"},
            { Language.Polish, "pl"},
            { Language.Dutch, "nl"},
            { Language.Swedish, "sv"}
        };

        /// <summary>
        /// Must mirror languageCodes entry for entry so conversions round-trip; for example, German
        /// gives "de", which gives German again.
        /// </summary>
        private static Dictionary<string, Language> languageEnums = new Dictionary<string, Language> {
            { "fr", Language.French},
            { "en", Language.English},
            { "es", Language.Spanish },
            { "de", Language.German},
            { "cs", Language.Czech},
            { "it", Language.Italian},
            { "pt", Language.Portuguese},
            { "pl", Language.Polish},
            { "nl", Language.Dutch},
            { "sv", Language.Swedish}
        };

        public static string GetLanguageCode(this Language languageEnum)
        {
            // A Language value without an entry throws rather than returning null.
            if (!languageCodes.TryGetValue(languageEnum, out var result))
            {
                throw new ArgumentException($"Invalid language enum value: {languageEnum}", nameof(languageEnum));
            }

            return result;
        }

        public static Language GetLanguageEnum(string languageCode)
        {
            // The code is lower-cased invariantly, so "FR" and "fr" both give French. A region
            // form such as "fr-FR" has no entry and throws, and a null code fails at
            // ToLowerInvariant.
            if (!languageEnums.TryGetValue(languageCode.ToLowerInvariant(), out var result))
            {
                throw new ArgumentException($"Invalid language code value: {languageCode}", nameof(languageCode));
            }

            return result;
        }
    }
}
