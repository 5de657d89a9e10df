/*
 * Groups two-letter language codes as upper-case string constants, so callers compare or store a
 * language by a fixed code rather than a literal.
 */
namespace Bratera.Foundations.Globalization
{
    /// <summary>
    /// All members are const, so each value is compiled into the calling assemblies, and changing
    /// one means recompiling those callers.
    /// </summary>
    public static class Alpha2LanguageCodes
    {
        public const string Arabic  = "AR";
        public const string Chinese = "ZH";
        public const string Czech   = "CS";
        public const string Danish  = "DA";
        public const string Dutch   = "NL";
        public const string English = "EN";
        public const string Finnish = "FI";
        public const string French  = "FR";
        public const string German  = "DE";
        public const string Hindi   = "HI";
        public const string Irish   = "GA";
        public const string Italian = "IT";
        public const string Norwegian = "NO";
        public const string Polish  = "PL";
        public const string Portugese = "PT";
        public const string Russian = "RU";
        public const string Spanish = "ES";
        public const string Swedish = "SV";
        public const string Turkish = "TR";
    }
}
