/*
 * Converts country names and three-letter codes into ISO 3166 region codes. Name lookups build
 * RegionInfo objects from every specific culture the runtime knows and match the name against the
 * English, native, then display name. Three-letter to two-letter conversion instead uses a list
 * deserialized from a JSON resource embedded in the assembly. That list sits in a static field,
 * loaded on first need and loaded again while it is null or empty.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Bratera.Foundations.DotNetExtensions;
using Newtonsoft.Json;

namespace Bratera.Foundations.Globalization
{
    public static class Iso3166CountryCodes
    {
        private static List<CountryAndCodes> AllCountriesAndCodes;

        public static void InitializeCountryCodes()
        {
            // An empty JSON array leaves the list empty, so each later call reads the resource
            // again.
            if (AllCountriesAndCodes.IsNullOrEmpty())
            {
                var assembly = Assembly.GetExecutingAssembly();
                // Takes the first resource name ending in All.Countries.Codes.json; if none
                // matches, First throws InvalidOperationException.
                using (var reader = new StreamReader(assembly.GetManifestResourceStream(assembly.GetManifestResourceNames().First(n => n.EndsWith("All.Countries.Codes.json")))))
                {
                    AllCountriesAndCodes = JsonConvert.DeserializeObject<List<CountryAndCodes>>(reader.ReadToEnd());
                }
            }
        }

        /// <summary>
        /// Returns null when no region matches the name.
        /// </summary>
        public static string ToAlpha3(this string countryName)
        {
            var countryData = GetCountryRegionInfo(countryName);
            return countryData?.ThreeLetterISORegionName;
        }

        public static string ToAlpha2(this string countryName)
        {
            var countryData = GetCountryRegionInfo(countryName);
            // Unlike ToAlpha3, an unmatched name comes back unchanged, e.g. "Atlantis" returns
            // "Atlantis".
            return countryData?.TwoLetterISORegionName ?? countryName;
        }

        private static RegionInfo GetCountryRegionInfo(string countryName)
        {
            InitializeCountryCodes();
            // The region list is rebuilt from all cultures on every call.
            List<RegionInfo> allCountries = GetCountriesByIso3166();
            // English name beats native name, which beats display name. Within each, the first
            // match in English-name order wins, since several cultures share one region. A null
            // name matches nothing and gives null.
            if (allCountries.Any(c => c.EnglishName.Equals(countryName, StringComparison.OrdinalIgnoreCase)))
                return allCountries.FirstOrDefault(c => c.EnglishName.Equals(countryName, StringComparison.OrdinalIgnoreCase));
            else if (allCountries.Any(c => c.NativeName.Equals(countryName, StringComparison.OrdinalIgnoreCase)))
                return allCountries.FirstOrDefault(c => c.NativeName.Equals(countryName, StringComparison.OrdinalIgnoreCase));
            else if (allCountries.Any(c => c.DisplayName.Equals(countryName, StringComparison.OrdinalIgnoreCase)))
                return allCountries.FirstOrDefault(c => c.DisplayName.Equals(countryName, StringComparison.OrdinalIgnoreCase));
            else return null;
        }

        public static string ToAlpha2FromIso3LetterName(this string countryName)
        {
            if (string.IsNullOrWhiteSpace(countryName))
                return string.Empty;
            
            // Any two-character input is taken as already alpha-2 and returned unchecked.
            if (countryName.Length == 2)
                return countryName;

            if (AllCountriesAndCodes.IsNullOrEmpty())
                InitializeCountryCodes();
            // No match gives null, unlike the empty string returned for blank input.
            var countryData = AllCountriesAndCodes.FirstOrDefault(c => c.ThreeCharCountryCode.Equals(countryName, StringComparison.OrdinalIgnoreCase));
            return countryData?.TwoCharCountryCode;
        }

        ///<summary>
        /// ISO 3166 : Return a list of all countries sorted alphabetically (English Name)
        ///</summary>
        public static List<RegionInfo> GetCountriesByIso3166()
        {
            var countries = new List<RegionInfo>();

            // Only specific cultures are used, because neutral ones carry no region. Many cultures
            // map to one region, so the list holds duplicates.
            CultureInfo[] cultures = CultureInfo.GetCultures(CultureTypes.SpecificCultures);

            foreach (CultureInfo culture in cultures)
            {
                countries.Add(new RegionInfo(culture.Name));
            }

            return countries.OrderBy(p => p.EnglishName).ToList();
        }
    }

    /// <summary>
    /// One entry of the embedded JSON list; the parameterless constructor lets the deserializer
    /// create it before setting properties.
    /// </summary>
    public class CountryAndCodes
    {
        public CountryAndCodes()
        {
        }

        public CountryAndCodes(string countryName, string twoCharCountryCode, string threeCharCountryCode)
        {
            this.CountryName = countryName;
            this.TwoCharCountryCode = twoCharCountryCode;
            this.ThreeCharCountryCode = threeCharCountryCode;
        }
        public string CountryName { get; set; }
        public string TwoCharCountryCode { get; set; }
        public string ThreeCharCountryCode { get; set; }
    }
}
