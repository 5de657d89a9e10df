namespace Bratera.Service.Common
{
    /// <summary>
    /// Constants of Bratera.Service.Common: XML namespace of its contracts, mileage countries, import words.
    /// </summary>
    public static class Constants
    {
        public const string GarvoDexDataNamespace = "http://schemas.datacontract.org/2014/01/GarvoDexData";

        /// <summary>
        /// Countries whose mileage rules the app knows (France and Monaco, the United Kingdom and
        /// Ireland, Switzerland, Spain, Sweden): users of these countries may add mileages.
        /// </summary>
        public static readonly System.Collections.Generic.List<string> AllowedCountriesForMileageFeature = new System.Collections.Generic.List<string> { "FR", "MC", "GB", "IE", "CH", "ES", "SE" };

        /// <summary>
        /// Words read as true / false in an imported boolean column (compared ignoring case).
        /// </summary>
        public static readonly string[] IsTrueValuesStr = { "true", "yes", "1", "oui", "vrai" };

        public static readonly string[] IsFalseValuesStr = { "false", "no", "0", "non", "faux" };

        public static class DataContract
        {
            public const string Namespace = GarvoDexDataNamespace;
        }
    }
}
