/*
 * Loads the country list from an embedded JSON resource once per process, then derives from it a
 * three-letter to two-letter code map, one country manager per accepted language and a currency
 * list built from .NET region data. Init fills all of this static state under a lock; the currency
 * lookups call Init themselves, while Current and CountryCodesMapping stay null until Init has
 * run. Currencies come from countries whose region reports a currency symbol, grouped by that
 * symbol and sorted by code.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;

namespace Bratera.Foundations.Globalization
{
    /// <summary>
    /// The countries known to the app, by accepted language, and the currency of each country. Countries
    /// come from the embedded ISO 3166 list (names in English, the only names shipped, so every language
    /// gets the same manager); a country's currency is the one .NET's region data gives for it.
    /// </summary>
    public class CountriesManager
    {
        /// <summary>
        /// Serializes first calls so that concurrent callers build the shared state only once.
        /// </summary>
        private static readonly object initLock = new object();
        private static List<CurrencyFromJson> currencies;

        public static IReadOnlyDictionary<string, CountriesManager> Current { get; private set; }

        /// <summary>
        /// Three-letter code to two-letter code of every known country.
        /// </summary>
        public static Dictionary<string, string> CountryCodesMapping { get; private set; }

        private CountriesManager(List<CountryFromJson> countries)
        {
            AllCountries = countries;
            // ToDictionary throws if two countries share a two-letter code.
            AllCountriesAsDic = countries.ToDictionary(country => country.Code, country => country.Name);
        }

        public IReadOnlyList<CountryFromJson> AllCountries { get; }

        /// <summary>
        /// Two-letter code (upper case) to name.
        /// </summary>
        public IReadOnlyDictionary<string, string> AllCountriesAsDic { get; }

        public static void Init()
        {
            lock (initLock)
            {
                // Current doubles as the done flag, so every call after the first returns here at
                // once.
                if (Current != null)
                    return;

                var assembly = typeof(CountriesManager).GetTypeInfo().Assembly;
                List<CountryAndCodes> countriesAndCodes;
                // First throws when no embedded resource name ends with this suffix.
                using (var reader = new StreamReader(assembly.GetManifestResourceStream(assembly.GetManifestResourceNames().First(n => n.EndsWith("All.Countries.Codes.json")))))
                {
                    countriesAndCodes = JsonConvert.DeserializeObject<List<CountryAndCodes>>(reader.ReadToEnd());
                }

                // Keys and values are upper-cased, but the dictionary compares keys with case, so
                // a lookup must pass an upper-case three-letter code; a duplicate code throws.
                CountryCodesMapping = countriesAndCodes.ToDictionary(c => c.ThreeCharCountryCode.ToUpperInvariant(), c => c.TwoCharCountryCode.ToUpperInvariant());

                var countries = countriesAndCodes.Select(c => new CountryFromJson { Code = c.TwoCharCountryCode.ToUpperInvariant(), Name = c.CountryName }).ToList();
                var manager = new CountriesManager(countries);
                // Every language maps to the same instance, and language keys ignore case, so "FR"
                // and "fr" both find it.
                Current = BaseLocalizedResourceManager.AcceptedLanguages.ToDictionary(language => language, language => manager, StringComparer.OrdinalIgnoreCase);

                // Countries that share a currency become one entry; for example France and Germany
                // both give EUR, and the English name comes from the first country's region in the
                // group.
                currencies = countriesAndCodes
                    .Select(c => new { Country = c, Region = GetRegion(c.TwoCharCountryCode) })
                    .Where(c => c.Region != null && !string.IsNullOrEmpty(c.Region.ISOCurrencySymbol))
                    .GroupBy(c => c.Region.ISOCurrencySymbol.ToUpperInvariant())
                    .Select(group => new CurrencyFromJson
                    {
                        Code = group.Key,
                        Name = new Dictionary<string, string> { { "en", group.First().Region.CurrencyEnglishName } },
                        Countries = group.Select(c => new Dictionary<string, string> { { "code", c.Country.TwoCharCountryCode.ToUpperInvariant() }, { "en", c.Country.CountryName } }).ToList(),
                        Popularity = string.Empty
                    })
                    .OrderBy(currency => currency.Code)
                    .ToList();
            }
        }

        public static List<CurrencyFromJson> GetCurrenciesNames()
        {
            Init();
            return currencies;
        }

        /// <summary>
        /// The currency code of a two-letter country code, or null for an unknown country.
        /// </summary>
        public static string GetCurrencyCodeFromCountryCode(string countryCode)
        {
            if (string.IsNullOrWhiteSpace(countryCode))
                return null;

            Init();
            // The first currency whose country list holds the code wins, compared without regard
            // to case.
            return currencies.FirstOrDefault(currency => currency.Countries.Any(country => country["code"].Equals(countryCode, StringComparison.OrdinalIgnoreCase)))?.Code;
        }

        public static bool IsValidCurrency(string currency)
        {
            Init();
            // A null currency matches nothing, so it returns false.
            return currencies.Any(c => c.Code.Equals(currency, StringComparison.OrdinalIgnoreCase));
        }

        private static RegionInfo GetRegion(string countryCode)
        {
            try
            {
                // RegionInfo rejects an unknown code with ArgumentException, which becomes null
                // here, so that country is left out of the currencies.
                return new RegionInfo(countryCode);
            }
            catch (ArgumentException)
            {
                return null;
            }
        }
    }
}
