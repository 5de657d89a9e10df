/*
 * Checks a culture name against the specific cultures the runtime reports, loaded once into a
 * static array.
 */
using System.Linq;
using System.Globalization;

namespace NoteDeFraisPortable.Helpers
{
    public class CultureHelpers
    {
        static CultureInfo[] cultures = CultureInfo.GetCultures(CultureTypes.SpecificCultures);

        public static bool IsValidCultureName(string cultureName)
        {
            // Matches either a full name such as "fr-FR" or a bare two-letter language such as
            // "fr", ignoring case; a null name matches nothing.
            return cultures.Any(c => c.Name.Equals(cultureName, System.StringComparison.OrdinalIgnoreCase))
				|| cultures.Any(c => c.TwoLetterISOLanguageName.Equals(cultureName, System.StringComparison.OrdinalIgnoreCase));
        }
    }
}
