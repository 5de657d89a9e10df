/*
 * Shared constants for company-info lookup: the French country code, the two-letter country codes
 * listed for the HitHorizons source, and the names of both sources.
 */
namespace Bratera.CompanyInfoProviders.Helpers {
	public static class Constants {
		public const string FranceCountryCode = "FR";

		/// <summary>
		/// Upper-case two-letter codes; FR is in this list too, so France matches here as well as
		/// FranceCountryCode.
		/// </summary>
		public static readonly string[] HitHorizonsCountryList = new[]{
			"AL",
			"AD",
			"AM",
			"AT",
			"AZ",
			"BY",
			"BE",
			"BA",
			"BG",
			"HR",
			"CY",
			"CZ",
			"DK",
			"GB",
			"EE",
			"FO",
			"FI",
			"FR",
			"GE",
			"DE",
			"GI",
			"GR",
			"GL",
			"HU",
			"IS",
			"IE",
			"IT",
			"KZ",
			"XK",
			"KG",
			"LV",
			"LI",
			"LT",
			"LU",
			"MK",
			"MT",
			"MD",
			"MC",
			"ME",
			"NL",
			"NO",
			"PL",
			"PT",
			"RO",
			"RU",
			"SM",
			"RS",
			"SK",
			"SI",
			"ES",
			"SE",
			"CH",
			"TJ",
			"TR",
			"TM",
			"UA",
			"UZ",
		};
		/// <summary>
		/// String names for the two providers, SocieteInfo and HitHorizons.
		/// </summary>
		public static class Sources {
			public const string SocieteInfo = "SocieteInfo";
			public const string HitHorizons = "HitHorizons";
		}
	}
}
