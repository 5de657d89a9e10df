/*
 * Computes French public sector per diems by classing each day as mainland France, an overseas
 * collectivity (COM) or department (DROM), or abroad. Local days take meal and lodging amounts
 * from a package chosen by city or area; meals count only with an attached file and are halved for
 * an administrative restaurant. Foreign days give only a lodging fee from a country rate, reduced
 * for one-day trips and administrative-restaurant meals, then converted. After the days are
 * summed, ApplyGlobalModification scales the total by a rate tied to the number of foreign days.
 * Country lists, city lists and rates come from Constants.
 */
using Bratera.Foundations.DotNetExtensions;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.PerDiem;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using static NoteDeFraisPortable.Constants;
namespace NoteDeFraisPortable.Helpers.PerdiemStrategies
{
    public class FRPublicSectorBasedPerdiemStrategy : IPerdiemStrategy
    {
        /// <summary>
        /// Returns null for a non-matching input type; otherwise it forwards the unpacked input.
        /// </summary>
        public PerDiemResult GetDailyPerdiemResult(BasePerdiemStrategyDailyInput input)
        {
            if (!(input is FRPublicSectorBasedPerdiemInput specificInput))
            {
                return null;
            }
            return GetFRPublicSectorBasedPerdiemResult(specificInput.PerdiemFRPublicSectorConfig, specificInput.Location, specificInput.PerdiemDailyExpenses, specificInput.TripDay, specificInput.PerdiemPackageConverter, specificInput.DeductedItems, specificInput.PerdiemCurrency);
        }

        /// <summary>
        /// Counts days whose region is neither "FR" (case-sensitive) nor a COM or DROM country,
        /// then picks a rate using strict thresholds. More than 120 days uses the 120 entry, more
        /// than 60 the 60 entry, more than 30 the 30 entry, and otherwise the total is kept.
        /// Example: 61 foreign days use the 60 rate, while exactly 60 use the 30 rate.
        /// </summary>
        public decimal ApplyGlobalModification(List<PerDiemDailyExpenses> dailyExpenses, decimal totalAllowanceValue)
        {
            int foreignExpenseCount = dailyExpenses.Count(p => p.Region.Countries != "FR" && !IsComTom(p.Region) && !IsDRom(p.Region));

            var reductionRate = 1.0M;

            if (foreignExpenseCount > 120)
            {
                reductionRate = ForeignExpenseReduction.reductionRatesForCount[120];
            }
            else if (foreignExpenseCount > 60)
            {
                reductionRate = ForeignExpenseReduction.reductionRatesForCount[60];
            }
            else if (foreignExpenseCount > 30)
            {
                reductionRate = ForeignExpenseReduction.reductionRatesForCount[30];
            }

            return totalAllowanceValue * reductionRate;
        }


        #region Region
        private PerDiemResult GetFRPublicSectorBasedPerdiemResult(FRPublicSectorPerdiemConfig perdiemFRPublicSectorConfig, ExtendedLocation location, PerDiemDailyExpenses perDiemDailyExpenses, TripDay tripDay, ValueConverterToSpecificCurrency perdiemPackageConverter, DeductedItems deductedItems, string perdiemCurrency)
        {
            // A missing configuration gives a result built only from the currency.
            if (perdiemFRPublicSectorConfig == null)
                return new PerDiemResult(perdiemCurrency);

            bool isComTom = IsComTom(location);
            bool isDRom = IsDRom(location);

            // "FR" in any case, or a COM or DROM country, counts as local; anything else uses
            // foreign rates. A one-day trip is a day that is both the first and the last.
            if (location.Countries.Equals("FR", StringComparison.OrdinalIgnoreCase) ||
                isComTom || isDRom)
            {
                return ProcessLocalLocation(perdiemFRPublicSectorConfig, perDiemDailyExpenses, location, deductedItems, perdiemCurrency, isComTom, isDRom);
            }
            else
            {
                return ProcessForeignLocation(perdiemFRPublicSectorConfig, location, perdiemPackageConverter, perdiemCurrency, tripDay.StartOfTheDay, deductedItems, tripDay.IsLastDay && tripDay.IsFirstDay);
            }

        }

        /// <summary>
        /// Lodging comes from the package when Night is flagged. Each meal is added only when
        /// flagged and backed by an attached file, then halved if its administrative-restaurant
        /// flag is set; for example, lunch 20 with LunchAdministrativeRestaurant adds 10. An empty
        /// LocalFR list returns the currency-only result, and local amounts are not converted.
        /// </summary>
        private PerDiemResult ProcessLocalLocation(FRPublicSectorPerdiemConfig perdiemFRPublicSectorConfig, PerDiemDailyExpenses perDiemDailyExpenses, ExtendedLocation location, DeductedItems deductedItems, string perdiemCurrency, bool isComTom, bool isDRom)
        {
            PerDiemResult groupbasedPerdiemResult = new PerDiemResult(perdiemCurrency);

            if (perdiemFRPublicSectorConfig.LocalFR.IsNullOrEmpty())
                return groupbasedPerdiemResult;

            PerdiemPackage package = GetLocalLocationPackage(perdiemFRPublicSectorConfig, location, isComTom, isDRom);

            if (deductedItems.HasFlag(DeductedItems.Night))
            {
                groupbasedPerdiemResult.LodgingFee = package.Lodging;
            }

            if (CheckIfDailyExpenseHasFile(perDiemDailyExpenses, deductedItems, DeductedItems.Lunch))
            {
                groupbasedPerdiemResult.PerDiemValueWithoutReduction += DivideMealPriceByTwoIfFlagExist(deductedItems, DeductedItems.LunchAdministrativeRestaurant, package.Lunch);
            }

            if (CheckIfDailyExpenseHasFile(perDiemDailyExpenses, deductedItems, DeductedItems.Dinner))
            {
                groupbasedPerdiemResult.PerDiemValueWithoutReduction += DivideMealPriceByTwoIfFlagExist(deductedItems, DeductedItems.DinnerAdministrativeRestaurant, package.Dinner);
            }

            return groupbasedPerdiemResult;
        }

        /// <summary>
        /// Applies multipliers to the country lodging rate in order: 0.35 for a one-day trip
        /// without Night, then 0.825 when exactly one administrative-restaurant flag is set or 0.65
        /// when both are. The XOR and AND tests exclude each other, so at most one of those two
        /// applies. Conversion comes last and only when the rate's currency differs from the
        /// target. Example: 200 on a one-day trip with both flags gives 200 × 0.35 × 0.65 = 45.5.
        /// </summary>
        private PerDiemResult ProcessForeignLocation(FRPublicSectorPerdiemConfig perdiemFRPublicSectorConfig, ExtendedLocation location, ValueConverterToSpecificCurrency perdiemPackageConverter, string perdiemCurrency, DateTime currentDay, DeductedItems deductedItems, bool isOneDayTrip)
        {
            PerDiemResult groupbasedPerdiemResult = new PerDiemResult(perdiemCurrency);
            var lodgingFeeAndCurrency = GetForeignLocationPackage(perdiemFRPublicSectorConfig, location, currentDay);
            if (isOneDayTrip && !deductedItems.HasFlag(DeductedItems.Night))
            {
                lodgingFeeAndCurrency.Item1 *= 0.35M;
            }
            if (deductedItems.HasFlag(DeductedItems.DinnerAdministrativeRestaurant) ^ deductedItems.HasFlag(DeductedItems.LunchAdministrativeRestaurant))
            {
                lodgingFeeAndCurrency.Item1 *= 0.825M;
            }
            if (deductedItems.HasFlag(DeductedItems.DinnerAdministrativeRestaurant) && deductedItems.HasFlag(DeductedItems.LunchAdministrativeRestaurant))
            {
                lodgingFeeAndCurrency.Item1 *= 0.65M;
            }

            if (!string.Equals(lodgingFeeAndCurrency.Item2, perdiemCurrency, StringComparison.OrdinalIgnoreCase))
            {
                lodgingFeeAndCurrency.Item1 = perdiemPackageConverter(lodgingFeeAndCurrency.Item1, lodgingFeeAndCurrency.Item2);
            }

            groupbasedPerdiemResult.LodgingFee = lodgingFeeAndCurrency.Item1;
            return groupbasedPerdiemResult;
        }

        /// <summary>
        /// Package precedence runs Paris by city name first, then a listed large city or
        /// Ile-de-France area, then COM, then DROM, and otherwise standard France. Only the first
        /// LocalFR entry is consulted, looked up by key.
        /// </summary>
        public PerdiemPackage GetLocalLocationPackage(FRPublicSectorPerdiemConfig perdiemFRPublicSectorConfig, ExtendedLocation location, bool isComTom, bool isDRom)
        {
            if ("Paris".Equals(location.Cities, StringComparison.OrdinalIgnoreCase))
            {
                return perdiemFRPublicSectorConfig.LocalFR[0].GetValueByKey("CommunesParis");
            }
            if (IsLargeCityAbove200k(location.Cities) || IsIleDeFranceAdministrativeAreaLevel2(location.AdministrativeAreaLevel2))
            {
                return perdiemFRPublicSectorConfig.LocalFR[0].GetValueByKey("Grandesvilles");
            }
            if (isComTom)
            {
                return perdiemFRPublicSectorConfig.LocalFR[0].GetValueByKey("COM");
            }
            if (isDRom)
            {
                return perdiemFRPublicSectorConfig.LocalFR[0].GetValueByKey("DROM");
            }
            return perdiemFRPublicSectorConfig.LocalFR[0].GetValueByKey("StandardFrance");
        }

        #endregion

        #region Helpers

        /// <summary>
        /// COM and DROM membership tests the whole Countries string against lists in Constants.
        /// </summary>
        private bool IsComTom(ExtendedLocation location)
        {
            return CountriesForComTomRegion.Contains(location.Countries);
        }

        private bool IsDRom(ExtendedLocation location)
        {
            return CountriesForDROMRegion.Contains(location.Countries);
        }
        private bool IsLargeCityAbove200k(string cityName)
        {
            return FrenchCitiesAbove200k.Any(city => city.Equals(cityName, StringComparison.OrdinalIgnoreCase));
        }
        private bool IsIleDeFranceAdministrativeAreaLevel2(string administrativeAreaLevel2)
        {
            return FrenchAdministrativeAreaLevel2OfIleDeFrance.Any(city => city.Equals(administrativeAreaLevel2, StringComparison.OrdinalIgnoreCase));
        }
        /// <summary>
        /// True only when the flag is set, the record exists, and its file dictionary holds a
        /// non-empty entry under the flag's GetHashCode value written as text.
        /// </summary>
        private bool CheckIfDailyExpenseHasFile(PerDiemDailyExpenses perDiemDailyExpenses, DeductedItems deductedItems, DeductedItems deductionflag)
        {
            return deductedItems.HasFlag(deductionflag) &&
                perDiemDailyExpenses != null &&
                perDiemDailyExpenses.GetFilesDictionary().ContainsKey(deductionflag.GetHashCode().ToString()) &&
                !perDiemDailyExpenses.GetFilesDictionary()[deductionflag.GetHashCode().ToString()].IsNullOrEmpty();

        }
        /// <summary>
        /// Halves the price when the given flag is set (17 becomes 8.5); otherwise the price is
        /// returned unchanged.
        /// </summary>
        public decimal DivideMealPriceByTwoIfFlagExist(DeductedItems deductedItems, DeductedItems deductionflag, decimal mealPrice)
        {

            if (deductedItems.HasFlag(deductionflag))
            {
                return mealPrice / 2;
            }
            return mealPrice;
        }
        /// <summary>
        /// Builds a map from country code to (amount, currency) from the Foreign rows. Amounts are
        /// parsed with the invariant culture, so a dot is the decimal separator. A duplicate
        /// country code makes Add throw, and the map is rebuilt on each foreign lookup.
        /// </summary>
        public Dictionary<string, (decimal, string)> GetForeignLocationsPackages(FRPublicSectorPerdiemConfig perdiemFRPublicSectorConfig)
        {
            Dictionary<string, (decimal, string)> foreignLocationsPackages = new Dictionary<string, (decimal, string)>();
            foreach (var countryList in perdiemFRPublicSectorConfig?.Foreign)
            {
                foreignLocationsPackages.Add(countryList[CountryCode], (decimal.Parse(countryList[AmountTextField], NumberStyles.Float, CultureInfo.InvariantCulture), countryList["CurrencyCode"]));
            }

            return foreignLocationsPackages;
        }
        private (decimal, string) GetForeignLocationPackage(FRPublicSectorPerdiemConfig perdiemFRPublicSectorConfig, ExtendedLocation location, DateTime currentDay)
        {
            // US, ZA and JP get fixed rates chosen by city or season before the configuration is
            // consulted.
            if (location.Countries.Equals("US", StringComparison.OrdinalIgnoreCase))
            {
                // New York from September through December gets the higher rate; other US cities
                // and other months get the lower one.
                if ("New York".Equals(location.Cities, StringComparison.OrdinalIgnoreCase) && currentDay.Month >= 9)
                {
                    return (450, "USD");
                }
                else
                {
                    return (320, "USD");
                }
            }
            if (location.Countries.Equals("ZA", StringComparison.OrdinalIgnoreCase))
            {
                // South Africa's higher rate applies from 15 December through the end of February.
                if ((currentDay.Month == 12 && currentDay.Day >= 15) || currentDay.Month < 3)
                {
                    return (185, "EUR");
                }
                else
                {
                    return (138, "EUR");
                }
            }
            if (location.Countries.Equals("JP", StringComparison.OrdinalIgnoreCase))
            {
                // Tokyo gets the higher yen rate; other Japanese cities get the lower one.
                if ("Tokyo".Equals(location.Cities, StringComparison.OrdinalIgnoreCase))
                {
                    return (30000, "JPY");
                }
                else
                {
                    return (25500, "JPY");
                }
            }

            Dictionary<string, (decimal, string)> foreignLocationsPackages = GetForeignLocationsPackages(perdiemFRPublicSectorConfig);

            // A country absent from the configuration gets a zero rate in EUR.
            if (!foreignLocationsPackages.TryGetValue(location.Countries, out var foreignCountryPackage))
            {
                return (0, "EUR");
            }
            return foreignCountryPackage;
        }
        #endregion
    }
}
