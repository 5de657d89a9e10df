using System.Collections.Generic;
using NoteDeFraisPortable.Model;
using Xamarin.Forms;

namespace XamlForms
{
    /// <summary>
    /// Values shared by the pages: colours, header and row sizes, language codes and links.
    /// </summary>
    public static class Constants
    {
        private const string DefaultPrimaryColor = "#3366FF";

        /// <summary>
        /// The primary colour of the company theme (the default theme colour without one).
        /// </summary>
        public static Color PrimaryColor => Color.FromHex(ViewModel.Current?.CompanyThemeHandler?.CompanyTheme?.PrimaryColor ?? DefaultPrimaryColor);

        public static readonly Color StackBackground = Color.FromHex("#F2F2F2");

        public static readonly Color GuestsPageHeader = Color.FromHex(DefaultPrimaryColor);

        public const double AndroidHeaderHeight = 56;

        public const double IosHeaderHeight = 64;

        public const int ListMissionRowHeight = 90;

        public const int SwipedBottomIndicatorMinHeight = 40;

        public const int ReasonWhyDeclinedCellHeight = 40;

        public const string KmDistanceUnitStr = NoteDeFraisPortable.Constants.KmDistanceUnitStr;

        public const string MiDistanceUnitStr = NoteDeFraisPortable.Constants.MiDistanceUnitStr;

        public const string EnLanguage = "EN";

        public const string FrLanguage = "FR";

        /// <summary>
        /// Privacy policy page by upper-case language code.
        /// </summary>
        public static readonly IReadOnlyDictionary<string, string> BrateraPrivacyPolicyByLanguage = new Dictionary<string, string>
        {
            { EnLanguage, "https://www.bratera.example/en/privacy-policy" },
            { FrLanguage, "https://www.bratera.example/fr/politique-de-confidentialite" },
        };

        /// <summary>
        /// HTML of the general terms of use by upper-case language code.
        /// </summary>
        public static readonly IReadOnlyDictionary<string, string> BrateraGcuByLanguage = new Dictionary<string, string>
        {
            { EnLanguage, "<html><body><a href=\"https://www.bratera.example/en/terms-of-use\">https://www.bratera.example/en/terms-of-use</a></body></html>" },
            { FrLanguage, "<html><body><a href=\"https://www.bratera.example/fr/cgu\">https://www.bratera.example/fr/cgu</a></body></html>" },
        };

        /// <summary>
        /// Company size choices of the sign-up form: band shown to the lower bound sent.
        /// </summary>
        public static readonly Dictionary<string, int> CompanySizes = new Dictionary<string, int>
        {
            { "1-9", (int)CompanySizeEnum.LessThan10 },
            { "10-49", (int)CompanySizeEnum.LessThan50 },
            { "50-99", (int)CompanySizeEnum.LessThan100 },
            { "100-199", (int)CompanySizeEnum.LessThan200 },
            { "200-249", (int)CompanySizeEnum.LessThan250 },
            { "250-499", (int)CompanySizeEnum.LessThan500 },
            { "500-999", (int)CompanySizeEnum.LessThan1000 },
            { "1000-1999", (int)CompanySizeEnum.LessThan2000 },
            { "2000-4999", (int)CompanySizeEnum.LessThan5000 },
            { "5000-9999", (int)CompanySizeEnum.LessThan10000 },
            { "10000+", (int)CompanySizeEnum.EqualOrMoreThan10000 },
        };
    }
}
