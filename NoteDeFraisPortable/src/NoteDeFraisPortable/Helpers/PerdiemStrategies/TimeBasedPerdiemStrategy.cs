/*
 * Computes one day's per diem from hour-indexed rate tables, chosen by country, when given a
 * TimeBasedPerdiemInput. The chosen table is converted in place to the per diem currency. The
 * day's base rate is then read by hour count under DE or PL rules; other countries get zero. Meal
 * deductions are computed from the table's package and capped at the base, and lodging is added
 * unless the Night flag is set. ApplyGlobalModification returns the total unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bratera.Foundations.DotNetExtensions;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.PerDiem;

namespace NoteDeFraisPortable.Helpers.PerdiemStrategies
{
    public class TimeBasedPerdiemStrategy : IPerdiemStrategy
    {
        public PerDiemResult GetDailyPerdiemResult(BasePerdiemStrategyDailyInput input)
        {
            // Any other input type, including null, yields null.
            if (!(input is TimeBasedPerdiemInput))
                return null;

            TimeBasedPerdiemInput perdiemStrategyDailyInput = input as TimeBasedPerdiemInput;

            PerDiemTable perdiemTable = GetPerdiemTable(perdiemStrategyDailyInput.PerDiemConfigurationDictionary, perdiemStrategyDailyInput.Location);

            // Unlike the IEG strategy, a missing table yields null rather than an empty result.
            if (perdiemTable == null)
                return null;

            var tripDay = perdiemStrategyDailyInput.TripDay;

            return GetTimeBasedPerdiemResult(perdiemTable, tripDay, perdiemStrategyDailyInput.DeductedItems, perdiemStrategyDailyInput.TotalTripDuration, perdiemStrategyDailyInput.IsMultipleDaysTrip, perdiemStrategyDailyInput.PerdiemCurrency, perdiemStrategyDailyInput.PerdiemCountry, perdiemStrategyDailyInput.IsPreviousLocationADomesticLocationLasted24Hours, perdiemStrategyDailyInput.PerdiemPackageConverter);
        }

        public decimal ApplyGlobalModification(List<PerDiemDailyExpenses> dailyExpenses, decimal totalAllowanceValue)
        {
            return totalAllowanceValue;
        }

        private PerDiemTable GetPerdiemTable(Dictionary<string, List<PerDiemTable>> perDiemConfigurationDictionary, ExtendedLocation location)
        {
            // Only the country text is required to find candidate tables. City and zip codes are
            // used afterwards to choose among them.
            if (location == null || string.IsNullOrWhiteSpace(location.Countries) || perDiemConfigurationDictionary == null || !perDiemConfigurationDictionary.TryGetValue((location.Countries), out var configs) || !configs.Any(perDiemTable => perDiemTable != null))
            {
                return null;
            }

            // Two Polish city names are mapped to other spellings before matching. Any other city
            // is passed through unchanged.
            var currentPerdiemCity = MapCityIfNeeded(location.Cities);
            foreach (var config in configs)
            {
                if (config == null) continue;
                // The first table whose location rules accept the city, country and zip codes
                // wins. The out value is discarded.
                if (CategoriesHelper.LocationsAreRespected(new List<ExtendedLocation> { config.Location }, currentPerdiemCity, location.Countries, location.ZipCodes, out _) is true)
                    return config;
            }

            // Falls back to the last table whose countries contain the country; null entries are
            // skipped here as in the loop above.
            return configs.LastOrDefault(perDiemTable => perDiemTable != null && perDiemTable.Location.Countries.Contains(location.Countries));
        }

        /// <summary>
        /// The city is lowercased only to compare it. Mapped names come back in lowercase, unmapped
        /// cities keep their casing, and null stays null.
        /// </summary>
        private string MapCityIfNeeded(string city) => city?.ToLowerInvariant() switch
        {
            "wrocław" => "breslau", // Polish 
            "gdańsk" => "danzig", // Polish 
            _ => city,
        };

        private PerDiemResult GetTimeBasedPerdiemResult(PerDiemTable perdiemTable, TripDay tripDay, DeductedItems deductedItems, TimeSpan totalTripDuration, bool isMultipleDaysTrip, string perdiemConfigCurrency, string perdiemCountry, bool isPreviousLocationADomesticLocationLasted24Hours, ValueConverterToSpecificCurrency perdiemPackageConverter)
        {
            var perDiemResult = new PerDiemResult(perdiemConfigCurrency);

            // The table is modified in place and its Currency is set to the target. The dictionary
            // entry therefore holds converted values afterwards, and a later call converts from
            // the target currency.
            perdiemTable = ConvertPerdiemTableToCompanyCurrency(perdiemTable, perdiemPackageConverter, perdiemConfigCurrency);

            // A TakeFromValuesArray of null counts as false.
            perDiemResult.PerDiemValueWithoutReduction = GetPerdiemValueWithoutReduction(perdiemTable, tripDay, perdiemCountry, totalTripDuration, isPreviousLocationADomesticLocationLasted24Hours, perdiemTable.TakeFromValuesArray.HasValue && perdiemTable.TakeFromValuesArray.Value, isMultipleDaysTrip);

            // For DE and PL, deductions are computed from the 24-hour rate at ValuesArray[24] and
            // then capped at the day's base. For example, with a base of 14, a 24-hour rate of 28
            // and a percentage breakfast unit of 20, the deduction is 5.6. perdiemCountry must not
            // be null, and ValuesArray must hold at least 25 entries.
            bool takeIntoAccount24HourRate = perdiemCountry.Equals("DE", StringComparison.OrdinalIgnoreCase) || perdiemCountry.Equals("PL", StringComparison.OrdinalIgnoreCase);
            perDiemResult.DeductedValue = Math.Min(
                perDiemResult.PerDiemValueWithoutReduction,
                /* "For last day trip, used the PageDiem equal to 24-hour even if they dont have duration of 24 hours " */
                GetPerdiemReductedValue(perdiemTable, takeIntoAccount24HourRate ? perdiemTable.ValuesArray[24] : perDiemResult.PerDiemValueWithoutReduction, deductedItems));

            // Lodging is computed independently of the base and the deduction.
            perDiemResult.LodgingFee = GetLodgingFee(perdiemTable, deductedItems);

            return perDiemResult;
        }
        private PerDiemTable ConvertPerdiemTableToCompanyCurrency(PerDiemTable perdiemTable, ValueConverterToSpecificCurrency currencyConverter, string perdiemConfigCurrency)
        {
            // A table with no currency is treated as EUR.
            var fromCurrency = perdiemTable.Currency ?? "EUR";

            // An array that is null or empty is left as it is.
            if (!perdiemTable.ValuesArray.IsNullOrEmpty())
            {
                perdiemTable.ValuesArray = perdiemTable.ValuesArray.Select(v => currencyConverter(v, fromCurrency)).ToArray();
            }

            if (!perdiemTable.DomesticValuesArrayAfterTwentyFourHour.IsNullOrEmpty())
            {
                perdiemTable.DomesticValuesArrayAfterTwentyFourHour = perdiemTable.DomesticValuesArrayAfterTwentyFourHour
                    .Select(v => currencyConverter(v, fromCurrency)).ToArray();
            }

            // Lodging is always a money amount, so it is always converted. Meal units are
            // converted only for Value tables, because percentage units are not money.
            perdiemTable.Package.Lodging = currencyConverter(perdiemTable.Package.Lodging, fromCurrency);

            if (perdiemTable.ReductionType == ReductionType.Value)
            {
                perdiemTable.Package.BreakFast = currencyConverter(perdiemTable.Package.BreakFast, fromCurrency);
                perdiemTable.Package.Lunch = currencyConverter(perdiemTable.Package.Lunch, fromCurrency);
                perdiemTable.Package.Dinner = currencyConverter(perdiemTable.Package.Dinner, fromCurrency);
                perdiemTable.Package.OtherExpenses = currencyConverter(perdiemTable.Package.OtherExpenses, fromCurrency);
            }

            // Currency is set to the target after conversion.
            perdiemTable.Currency = perdiemConfigCurrency;

            return perdiemTable;
        }

        private decimal GetPerdiemValueWithoutReduction(PerDiemTable perdiemTable, TripDay tripDay, string perdiemCountry, TimeSpan totalTripDuration, bool isPreviousLocationADomesticLocationLasted24Hours, bool isFirstAndLastDayFromValuesArray, bool isMultipleDaysTrip)
        {
            // dayHours indexes the arrays directly, so a 25-hour day needs arrays of 26 entries.
            if (perdiemTable == null || tripDay.DayHours < 0 || tripDay.DayHours > 25)
                return 0;

            var dayHours = tripDay.DayHours;
            switch (perdiemCountry)
            {
                case "DE":
                    var valuesArray = perdiemTable.ValuesArray;
                    if (isMultipleDaysTrip)
                    {
                        // On a multi-day trip's first or last day, the hour-indexed rate is used
                        // when the table allows it. Otherwise the index-23 rate applies if the
                        // whole trip lasts strictly more than 8 hours, and the rate is 0 if it
                        // does not. Middle days fall through to the hour-indexed rate.
                        if (tripDay.IsLastDay || tripDay.IsFirstDay)
                        {
                            if (isFirstAndLastDayFromValuesArray)
                            {
                                return valuesArray[dayHours];
                            }

                            return totalTripDuration.CompareTo(new TimeSpan(8, 0, 0)) > 0 ? valuesArray[23] : 0;
                        }
                    }
                    return valuesArray[dayHours];

                case "PL":
                    // The domestic after-24-hour array must exist whenever this flag is set.
                    if (isPreviousLocationADomesticLocationLasted24Hours)
                    {
                        /*sans passe nuit*/
                        return perdiemTable.DomesticValuesArrayAfterTwentyFourHour[dayHours];
                    }
                    return perdiemTable.ValuesArray[dayHours];
                default:
                    // Any other country falls through to a base of 0.
                    break;
            }
            return 0;
        }

        private decimal GetPerdiemReductedValue(PerDiemTable perdiemTable, decimal valueToReductFrom, DeductedItems deductedItems)
        {
            if (perdiemTable == null)
                return 0;

            // Each flagged item adds ApplyReduction of its package unit. For example, with
            // Percentage, a BreakFast of 20, a Lunch of 40 and a value of 28, the Breakfast and
            // Lunch flags give 5.6 + 11.2 = 16.8.
            decimal reductedValue = new decimal();

            if (deductedItems.HasFlag(DeductedItems.Breakfast))
            {
                reductedValue += ApplyReduction(perdiemTable.Package.BreakFast, perdiemTable.ReductionType, valueToReductFrom);
            }
            if (deductedItems.HasFlag(DeductedItems.Lunch))
            {
                reductedValue += ApplyReduction(perdiemTable.Package.Lunch, perdiemTable.ReductionType, valueToReductFrom);
            }
            if (deductedItems.HasFlag(DeductedItems.Dinner))
            {
                reductedValue += ApplyReduction(perdiemTable.Package.Dinner, perdiemTable.ReductionType, valueToReductFrom);
            }
            if (deductedItems.HasFlag(DeductedItems.OtherExpenses))
            {
                reductedValue += ApplyReduction(perdiemTable.Package.OtherExpenses, perdiemTable.ReductionType, valueToReductFrom);
            }

            return reductedValue;
        }

        /// <summary>
        /// Value returns the unit itself. Percentage, and any other type, returns that percent of
        /// the given value.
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

        private decimal GetLodgingFee(PerDiemTable perdiemTable, DeductedItems deductedItems)
        {
            // Here the Night flag removes the lodging fee, whereas in the IEG strategy the same
            // flag selects the Lodging rate.
            if (perdiemTable == null || perdiemTable.Package == null || deductedItems.HasFlag(DeductedItems.Night))
                return 0;

            return perdiemTable.Package.Lodging;
        }
    }
}
