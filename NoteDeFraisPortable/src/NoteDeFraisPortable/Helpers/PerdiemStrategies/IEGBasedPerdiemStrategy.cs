/*
 * Computes one day's per diem from city-keyed IEG tables when given an IEGBasedPerdiemInput.
 * GetDailyPerdiemResult picks the table valid for the city and day. GetIEGBasedPerdiemResult then
 * builds per-meal amounts through GetPerdiemValuesDetails, applies an optional 10 percent cut to
 * lunch and dinner, and adds lodging from GetLodgingFee. As a side effect, it overwrites the input
 * location's Locality with the table's data. ApplyGlobalModification returns the total unchanged.
 */
using Bratera.Foundations.DotNetExtensions;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.PerDiem;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NoteDeFraisPortable.Helpers.PerdiemStrategies
{
    public class IEGBasedPerdiemStrategy : IPerdiemStrategy
    {
        /// <summary>
        /// This is a percentage of the lunch rate. For example, a lunch of 20 gives a reduction of
        /// 2, which is subtracted from both lunch and dinner.
        /// </summary>
        private static readonly decimal PerdiemReductionUnit = 10;

        public PerDiemResult GetDailyPerdiemResult(BasePerdiemStrategyDailyInput input)
        {
            // Any other input type, including null, yields null.
            if (!(input is IEGBasedPerdiemInput))
                return null;

            IEGBasedPerdiemInput perdiemStrategyDailyInput = input as IEGBasedPerdiemInput;

            IEGPerdiemConfig perdiemTable = GetPerdiemIEGTable(perdiemStrategyDailyInput.IEGPerDiemConfigurationDictionary, perdiemStrategyDailyInput.Location, perdiemStrategyDailyInput.TripDay.StartOfTheDay);

            if (perdiemTable == null)
            {
                // When no table is found, the result is an empty one in the per diem currency
                // rather than null.
                return new PerDiemResult(perdiemStrategyDailyInput.PerdiemCurrency);
            }


            return GetIEGBasedPerdiemResult(perdiemTable, perdiemStrategyDailyInput.Location, perdiemStrategyDailyInput.PerdiemCurrency, perdiemStrategyDailyInput.TripDay.DayHours, perdiemStrategyDailyInput.DeductedItems, perdiemStrategyDailyInput.TripDay.IsLastDay, perdiemStrategyDailyInput.IsInOfficeRegion);
        }

        public decimal ApplyGlobalModification(List<PerDiemDailyExpenses> dailyExpenses, decimal totalAllowanceValue)
        {
            return totalAllowanceValue;
        }

        private IEGPerdiemConfig GetPerdiemIEGTable(Dictionary<string, List<IEGPerdiemConfig>> iegPerDiemConfigurationDictionary, ExtendedLocation location, DateTime currentDay)
        {
            // Both country and city text must be present, although only the city is used as the
            // key. A list holding only null entries counts as missing.
            if (location == null || string.IsNullOrWhiteSpace(location.Countries) || string.IsNullOrWhiteSpace(location.Cities) ||
                iegPerDiemConfigurationDictionary == null || !iegPerDiemConfigurationDictionary.TryGetValue((location.Cities), out var configs) || !configs.Any(perDiemTable => perDiemTable != null))
            {
                return null;
            }


            if (configs.Count < 2)
            {
                // The check above guarantees that this single entry is non-null. It is used
                // whatever its dates are.
                return configs.First();
            }
            // When there are several tables, the first one whose dates cover the day wins. If none
            // matches, the result is null, which the caller turns into an empty result.
            return configs
                .FirstOrDefault(p => p != null && IsTargetPerDiemTable(p, currentDay));


        }
        /// <summary>
        /// When a location is not used for a long period and need to be updated,
        /// some months or even years may have passed, and the IEG can be updated/modified.
        /// In this case the configurationDictionary have multiple IEG, to compensate the elapsed period. 
        /// 
        /// This method checks whether the given IEG is valid on the "today" parameter, based on its start and end dates.
        /// </summary>
        /// <param name="iegPerdiemConfig"></param>
        /// <param name="today"></param>
        /// <returns></returns>
        private bool IsTargetPerDiemTable(IEGPerdiemConfig iegPerdiemConfig, DateTime today)
        {
            // Both bounds are inclusive and compared by date only. A table missing either date
            // never matches.
            if (iegPerdiemConfig.StartDate.HasValue && iegPerdiemConfig.StartDate.Value.Date <= today.Date && iegPerdiemConfig.EndDate.HasValue && iegPerdiemConfig.EndDate.Value.Date >= today.Date)
                return true;
            else return false;
        }

        private PerDiemResult GetIEGBasedPerdiemResult(IEGPerdiemConfig iegPerdiemConfig, ExtendedLocation location, string perdiemCurrency, int dayHours, DeductedItems deductedItems, bool isLastDay, bool shouldApplyReduction)
        {
            var perdiemResult = new PerDiemResult(perdiemCurrency);

            // This changes the caller's location object, not a copy.
            location.Locality = new Locality(iegPerdiemConfig.Name, iegPerdiemConfig.Communes, iegPerdiemConfig.ZipCodes);


            var perdiemValuesDetails = GetPerdiemValuesDetails(iegPerdiemConfig, dayHours, deductedItems, shouldApplyReduction);
            // The details are null for an out-of-range hour count and empty when no meal flag is
            // set. In both cases the two detail dictionaries stay null and
            // PerDiemValueWithoutReduction becomes 0.
            if (!perdiemValuesDetails.IsNullOrEmpty())
            {
                perdiemResult.ValueForRestaurantDetails = new Dictionary<DeductedItems, decimal>();
                perdiemResult.ValueForRestaurantDetailsWithReduction = new Dictionary<DeductedItems, decimal>();
                foreach (var (key, value) in perdiemValuesDetails.Select(kvp => (kvp.Key, (kvp.Value.Item1, kvp.Value.Item2))))
                {
                    var (valueWithoutReduction, valueWithReduction) = value;
                    // Both dictionaries share the same keys. The per-key differences are summed
                    // into DeductedValue when reduction applies. For example, a lunch of 20 with
                    // the Lunch and Dinner flags gives a DeductedValue of 2 + 2 = 4 and a
                    // PerDiemValueWithoutReduction of 40.
                    perdiemResult.ValueForRestaurantDetails.Add(key, valueWithoutReduction);
                    perdiemResult.ValueForRestaurantDetailsWithReduction.Add(key, valueWithReduction);
                }
            }

            // The whole DEDUCTED Value
            if(shouldApplyReduction)
                perdiemResult.DeductedValue = perdiemValuesDetails != null ? perdiemValuesDetails.Values.Sum(p => p.Item1 - p.Item2) : 0;
            // we calculate the value based on the deductedItem if we want to use it in the perdiem table
            perdiemResult.PerDiemValueWithoutReduction = perdiemResult.ValueForRestaurantDetails?.Values.Sum() ?? 0;

            // Lodging is computed independently of the meal details and of the reduction.
            perdiemResult.LodgingFee = GetLodgingFee(iegPerdiemConfig, deductedItems, isLastDay);

            return perdiemResult;
        }

        private Dictionary<DeductedItems, (decimal, decimal)> GetPerdiemValuesDetails(IEGPerdiemConfig iegPerdiemConfig, int dayHours, DeductedItems deductedItems, bool shouldApplyReduction)
        {
            // Hour counts outside 0 to 25 give null.
            if (iegPerdiemConfig == null || dayHours < 0 || dayHours > 25)
            {
                return null;
            }
            Dictionary<DeductedItems, (decimal, decimal)> result = new Dictionary<DeductedItems, (decimal, decimal)>();
            // Dinner is priced at the lunch rate, and Package.Dinner is not read.
            var lunch = iegPerdiemConfig.Package.Lunch;
            var breakfast = iegPerdiemConfig.Package.BreakFast;
            
            // The 10 percent is always taken from the lunch rate. Breakfast is never reduced.
            var reductionUnits = shouldApplyReduction ? ApplyReduction(PerdiemReductionUnit, ReductionType.Percentage, lunch) : decimal.Zero;
            if (deductedItems.HasFlag(DeductedItems.Breakfast))
                result.Add(DeductedItems.Breakfast, (breakfast, breakfast));
            if (deductedItems.HasFlag(DeductedItems.Lunch))
                result.Add(DeductedItems.Lunch, (lunch, lunch - reductionUnits));
            if (deductedItems.HasFlag(DeductedItems.Dinner))
                result.Add(DeductedItems.Dinner, (lunch, lunch - reductionUnits));
            return result;
        }

        private decimal GetLodgingFee(IEGPerdiemConfig iegPerdiemConfig, DeductedItems deductedItems, bool isLastDay)
        {
            if (iegPerdiemConfig == null)
            {
                return 0;
            }
            // if it's a single day trip or if its a trip overnight global lodging value will be equals to Night
            if (deductedItems.HasFlag(DeductedItems.NightWithBreakFast) && !isLastDay)
            {
                // This check runs before the Night check. A day carrying the NightWithBreakFast
                // flags that is not the last day therefore gets the Night rate instead of Lodging.
                return iegPerdiemConfig.Package.Night;
            }

            if (deductedItems.HasFlag(DeductedItems.Night))
            {
                // This also covers the last day: the Night flag gives the Lodging rate. Without
                // any night flag, the fee is zero.
                return iegPerdiemConfig.Package.Lodging;
            }

            return decimal.Zero;
        }

        /// <summary>
        /// Value returns the unit as an absolute amount. Percentage, and any other type, returns
        /// that percent of the value; for example, 10 applied to 25 gives 2.5.
        /// </summary>
        private decimal ApplyReduction(decimal reductionUnit, ReductionType reductionType, decimal valueWithoutReduction)
        {
            switch (reductionType)
            {
                case ReductionType.Value:
                    return reductionUnit;

                case ReductionType.Percentage:
                default:
                    return (valueWithoutReduction * reductionUnit) / 100;
            };
        }
    }
}
