/*
 * Computes a distance-based daily per diem. For one trip day it picks a configuration by distance
 * bracket and then by location, converts that configuration's lunch, dinner and night amounts into
 * the per diem currency, and writes them back onto its package. It then sums the flagged meals and
 * takes the night as a lodging fee when flagged. GetDailyPerdiemResult is the entry point: a wrong
 * input type gives null, while weekends or no matching configuration give a PerDiemResult built
 * from the currency alone. ApplyGlobalModification leaves the trip total unchanged.
 */
using Bratera.Foundations.DotNetExtensions;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.PerDiem;
using System;
using System.Collections.Generic;
using System.Linq;
namespace NoteDeFraisPortable.Helpers.PerdiemStrategies
{
    public class DistanceBasedPerdiemStrategy : IPerdiemStrategy
    {
        public PerDiemResult GetDailyPerdiemResult(BasePerdiemStrategyDailyInput input)
        {
            // Any other input type yields null rather than a result, so callers must pair this
            // strategy with DistanceBasedPerdiemInput.
            if (!(input is DistanceBasedPerdiemInput specificInput))
            {
                return null;
            }
            DateTime currenDate = specificInput.TripDay.StartOfTheDay;
            // Saturdays and Sundays, judged from the day's start, get a currency-only result
            // before any configuration lookup is made.
            if (currenDate.DayOfWeek == DayOfWeek.Saturday || currenDate.DayOfWeek == DayOfWeek.Sunday)
            {
                return new PerDiemResult(specificInput.PerdiemCurrency);
            }
            PerDiemDistanceMatrixConfig perdiemDistanceTable = GetPerdiemDistanceTable(specificInput.PerDiemConfigurationDistanceDictionary, specificInput.Location, specificInput.Distance);
            if (perdiemDistanceTable == null)
            {
                return new PerDiemResult(specificInput.PerdiemCurrency);
            }
            return GetDistanceBasedPerdiemResult(perdiemDistanceTable, specificInput.PerdiemCurrency, specificInput.TripDay.DayHours, specificInput.DeductedItems, specificInput.PerdiemCountry, specificInput.TripDay.IsLastDay, specificInput.PerdiemPackageConverter, specificInput.Distance);
        }

        /// <summary>
        /// This scheme has no trip-wide adjustment, so the summed daily total is returned as given.
        /// </summary>
        public decimal ApplyGlobalModification(List<PerDiemDailyExpenses> dailyExpenses, decimal totalAllowanceValue)
        {
            return totalAllowanceValue;
        }

        #region Helpers
        /// <summary>
        /// Finds the configuration in two stages: the distance selects a bracket key, then entries
        /// in that bracket are tried from the most to the least specific location. Returns null
        /// when the location has no country, the dictionary is null, no bracket fits, or the
        /// bracket holds only null entries.
        /// </summary>
        private PerDiemDistanceMatrixConfig GetPerdiemDistanceTable(Dictionary<decimal, List<PerDiemDistanceMatrixConfig>> perDiemConfigurationDistanceDictionary,
           ExtendedLocation location, decimal? distance)
        {
            if (location == null || string.IsNullOrWhiteSpace(location.Countries) ||
                perDiemConfigurationDistanceDictionary == null)
                return null;
            var perdiemDistance = GetPerDiemDistance(perDiemConfigurationDistanceDictionary.Keys.ToList(), distance);
            if (perdiemDistance == -1 || !perDiemConfigurationDistanceDictionary.TryGetValue(perdiemDistance, out var perdiemConfigurations) ||
                perdiemConfigurations.Count(perDiemTable => perDiemTable != null) == 0)
            {
                return null;
            }
            // Specificity score: zip codes present add 2 and cities present add 1. An entry with
            // both (3) is tried before zip only (2), cities only (1) and country only (0); null
            // entries score 0.
            perdiemConfigurations = perdiemConfigurations.OrderByDescending(x => (x?.Location?.ZipCodes == null ? 0 : 2) + (x?.Location?.Cities == null ? 0 : 1)).ToList();
            foreach (var perDiemConfig in perdiemConfigurations)
            {
                if (perDiemConfig == null)
                {
                    continue;
                }

                var respectedLocationList = new List<ExtendedLocation>();
                respectedLocationList.Add(perDiemConfig.Location);
                // LocationsAreRespected receives a one-element list holding this entry's location,
                // compared against the visited cities, countries and zip codes. Only a true result
                // selects the entry.
                if (CategoriesHelper.LocationsAreRespected(respectedLocationList, location.Cities, location.Countries, location.ZipCodes, out _) is true)
                {
                    return perDiemConfig;
                }
            }

            // Fallback when nothing matched exactly: the last non-null entry in specificity order
            // whose country field is blank or contains the visited country string. Taking the last
            // entry favours the least specific candidates. Contains here is a substring test on
            // the Countries string.
            return perdiemConfigurations.LastOrDefault(perDiemTable => perDiemTable != null && (string.IsNullOrWhiteSpace(perDiemTable.Location.Countries) ||
                                 perDiemTable.Location.Countries.Contains(location.Countries)));
        }
        /// <summary>
        /// Maps a distance to the largest configured threshold not above it, after sorting the key
        /// copy ascending. Example: with keys 0, 50 and 100 and a distance of 75, keys 0 then 50
        /// are taken and 100 exceeds 75, so 50 is returned; a distance of 150 gives 100. A distance
        /// below the smallest key, a null distance, or no keys give -1, which the caller treats as
        /// no bracket.
        /// </summary>
        private decimal GetPerDiemDistance(List<decimal> perDiemConfigDistances, decimal? distance)
        {
            if (!distance.HasValue || perDiemConfigDistances.IsNullOrEmpty())
                return -1;
            perDiemConfigDistances.Sort();
            decimal perDiemConfigDistance = -1;
            for (int i = 0; i < perDiemConfigDistances.Count; i++)
            {
                if (distance < perDiemConfigDistances[i])
                    return perDiemConfigDistance;
                perDiemConfigDistance = perDiemConfigDistances[i];
            }
            return perDiemConfigDistance;
        }

        /// <summary>
        /// If the package has no currency, the per diem currency is filled in before conversion, so
        /// the converter is handed the per diem currency in that case.
        /// </summary>
        public PerDiemResult GetDistanceBasedPerdiemResult(PerDiemDistanceMatrixConfig perdiemDistanceTable, string perdiemConfigCurrency, int dayHours, DeductedItems deductedItems, string perdiemCountry, bool isLastDay, ValueConverterToSpecificCurrency perdiemPackageConverter, decimal? distance)
        {

            PerDiemResult distanceBasedPerdiemResult = new PerDiemResult(perdiemConfigCurrency);
            if (perdiemDistanceTable.Package.Currency.IsNullOrEmpty())
            {
                perdiemDistanceTable.Package.Currency = perdiemConfigCurrency;
            }
            perdiemDistanceTable = ConvertPerDiemDistanceTableToCompanyCurrency(perdiemDistanceTable, perdiemPackageConverter, perdiemCountry, distance, isLastDay);
            // Meals feed the value only for flagged items, while the night amount goes to
            // LodgingFee instead.
            distanceBasedPerdiemResult.PerDiemValueWithoutReduction = GetPerDiemValueWithoutReduction(perdiemDistanceTable, dayHours, perdiemCountry, deductedItems);
            distanceBasedPerdiemResult.LodgingFee = GetLodgingFee(perdiemDistanceTable, deductedItems);
            return distanceBasedPerdiemResult;
        }
        /// <summary>
        /// Converts lunch, dinner and night through the supplied delegate and writes them back onto
        /// the package. For FR on the last day with a distance strictly above 150, dinner and night
        /// are zeroed rather than converted. Example: a distance of 200 on the last FR day keeps
        /// only the converted lunch, while exactly 150 still converts all three.
        /// </summary>
        private PerDiemDistanceMatrixConfig ConvertPerDiemDistanceTableToCompanyCurrency(PerDiemDistanceMatrixConfig perDiemDistanceTable, ValueConverterToSpecificCurrency perdiemPackageConverter, string perdiemCountry, decimal? distance, bool isLastDay)
        {
            // If the distance is greater than 150 km and is the end of the business trip, there is no dinner or night
            int _MIN_DISTANCE_NULL_DIFFERENTIEL = 150;
            perDiemDistanceTable.Package.Lunch = perdiemPackageConverter(perDiemDistanceTable.Package.Lunch, perDiemDistanceTable.Package.Currency);
            if (perdiemCountry.Equals("FR", StringComparison.OrdinalIgnoreCase) && distance is decimal dist && (dist > _MIN_DISTANCE_NULL_DIFFERENTIEL) && isLastDay)
            {
                perDiemDistanceTable.Package.Dinner = 0;
                perDiemDistanceTable.Package.Night = 0;
            }
            else
            {
                perDiemDistanceTable.Package.Dinner = perdiemPackageConverter(perDiemDistanceTable.Package.Dinner, perDiemDistanceTable.Package.Currency);
                perDiemDistanceTable.Package.Night = perdiemPackageConverter(perDiemDistanceTable.Package.Night, perDiemDistanceTable.Package.Currency);
            }
            return perDiemDistanceTable;
        }
        private decimal GetPerDiemValueWithoutReduction(PerDiemDistanceMatrixConfig perdiemDistanceTable, int dayHours, string perdiemCountry, DeductedItems deductedItems)
        {
            // Returns zero unless the country is exactly "FR" (case-sensitive here) and day hours
            // lie in 0..25 inclusive. Otherwise it adds the flagged meal amounts; for example,
            // lunch 15 and dinner 20 with both flags give 35.
            if (perdiemDistanceTable == null || dayHours < 0 || dayHours > 25 || perdiemCountry != "FR")
            {
                return 0;
            }
            decimal perDiemValue = 0;
            if (deductedItems.HasFlag(DeductedItems.Lunch))
                perDiemValue += perdiemDistanceTable.Package.Lunch;
            if (deductedItems.HasFlag(DeductedItems.Dinner))
                perDiemValue += perdiemDistanceTable.Package.Dinner;

            return perDiemValue;
        }
        /// <summary>
        /// Returns the night amount as left by the conversion step, which may be converted or
        /// zeroed, and only when Night is flagged.
        /// </summary>
        private decimal GetLodgingFee(PerDiemDistanceMatrixConfig perdiemDistanceTable, DeductedItems deductedItems)
        {
            if (perdiemDistanceTable == null || !deductedItems.HasFlag(DeductedItems.Night))
                return 0;
            return perdiemDistanceTable.Package.Night;
        }
        #endregion  
    }
}
