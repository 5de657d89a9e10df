using System.Globalization;

namespace NoteDeFraisPortable
{
    /// <summary>
    /// The cultures of the languages the e-mail texts are written in.
    /// </summary>
    public static class PluginContext
    {
        public static readonly CultureInfo GermanLanguageCulture = new CultureInfo("de-DE");
        public static readonly CultureInfo EnglishLanguageCulture = new CultureInfo("en-US");
        public static readonly CultureInfo FrenchLanguageCulture = new CultureInfo("fr-FR");
        public static readonly CultureInfo SpanishLanguageCulture = new CultureInfo("es-ES");
    }
}
