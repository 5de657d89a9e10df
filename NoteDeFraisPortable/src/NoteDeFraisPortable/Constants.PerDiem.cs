using System.Collections.Generic;

namespace NoteDeFraisPortable
{
    public static partial class Constants
    {
        /// <summary>
        /// Keys of a country row of the French public sector per diem configuration (Foreign list).
        /// </summary>
        public const string CountryCode = "CountryCode";
        public const string AmountTextField = "Amount";

        /// <summary>
        /// French overseas departments and regions (DROM): Guadeloupe, Martinique, French Guiana, Réunion, Mayotte.
        /// </summary>
        public static readonly List<string> CountriesForDROMRegion = new List<string> { "GP", "MQ", "GF", "RE", "YT" };

        /// <summary>
        /// French overseas collectivities (COM): Saint-Pierre-et-Miquelon, Saint-Barthélemy, Saint-Martin, Wallis-et-Futuna,
        /// French Polynesia, New Caledonia.
        /// </summary>
        public static readonly List<string> CountriesForComTomRegion = new List<string> { "PM", "BL", "MF", "WF", "PF", "NC" };

        /// <summary>
        /// French communes of 200,000 inhabitants or more.
        /// </summary>
        public static readonly List<string> FrenchCitiesAbove200k = new List<string>
        {
            "Paris", "Marseille", "Lyon", "Toulouse", "Nice", "Nantes", "Montpellier", "Strasbourg", "Bordeaux", "Lille", "Rennes"
        };

        /// <summary>
        /// The departments of Île-de-France.
        /// </summary>
        public static readonly List<string> FrenchAdministrativeAreaLevel2OfIleDeFrance = new List<string>
        {
            "Paris", "Seine-et-Marne", "Yvelines", "Essonne", "Hauts-de-Seine", "Seine-Saint-Denis", "Val-de-Marne", "Val-d'Oise"
        };
    }
}
