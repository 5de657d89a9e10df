using System.Globalization;
using NoteDeFraisPortable.Helpers;

namespace Bratera.Common.Localization
{
    public static class Localization
    {
        /// <summary>
        /// The localized string of the key in the culture's language (the key itself when the language has no such string).
        /// </summary>
        public static string GetCultureString(string key, CultureInfo culture)
        {
            return LocalizationManager.GetLocalizationManager(culture.TwoLetterISOLanguageName).GetLocalizedString(key);
        }
    }
}
