/*
 * Selects the per-diem calculation strategy from the configured type: time, distance, IEG or
 * French public sector 2006. It builds that strategy's input from the day's data and delegates
 * both the daily result and the trip-wide adjustment to it. Each strategy is a lazily created
 * static instance shared by all handler instances. Callers compute each day with GetPerdiemResult,
 * then pass the collected daily expenses and their total to ApplyGlobalModification with the same
 * type. An unhandled type yields a null daily result and leaves the total unchanged.
 */
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.PerDiem;
using System;
using System.Collections.Generic;
using static Bratera.Helpers.SettingsHelpers;

namespace NoteDeFraisPortable.Helpers.PerdiemStrategies
{
    public class PerdiemStrategiesHandler
    {

        /// <summary>
        /// Lazy&lt;T&gt; with its default mode is thread-safe, so concurrent first calls still
        /// create a single instance of each strategy.
        /// </summary>
        private static readonly Lazy<IPerdiemStrategy> TimeBasedStrategy = new Lazy<IPerdiemStrategy>(() => new TimeBasedPerdiemStrategy());
        private static readonly Lazy<IPerdiemStrategy> DistanceBasedStrategy = new Lazy<IPerdiemStrategy>(() => new DistanceBasedPerdiemStrategy());
        private static readonly Lazy<IPerdiemStrategy> IEGBasedStrategy = new Lazy<IPerdiemStrategy>(() => new IEGBasedPerdiemStrategy());
        private static readonly Lazy<IPerdiemStrategy> FRPublicSectorBasedStrategy = new Lazy<IPerdiemStrategy>(() => new FRPublicSectorBasedPerdiemStrategy());

        /// <summary>
        /// Calculate perdiem result based on perdiem strategies
        /// </summary>
        /// <param name="location">Location of expensed day</param>
        /// <param name="tripDay">Trip day of this expensed day</param>
        /// <param name="deductedItems">Deducted items during this expensed day</param>
        /// <param name="perdiemCountry">Selected perdiem country</param>
        /// <param name="perdiemCurrency">Selected perdiem currency</param>
        /// <param name="perdiemPackageConverter">Converter between perdiem currency and other currency</param>
        /// <param name="distance">A value inputted by users (will only apply on distance type)</param>
        /// <param name="perdiemType">Type of the perdiem configuration</param>
        /// <param name="totalTripDuration">Total duration of this whole trip</param>
        /// <param name="userConfigurationSettings">Check if current user belongs to IEG locality</param>
        /// <param name="isInOfficeRegion">Indicates wether current user in regional region (ex. France IEG)</param>
        /// <param name="isPreviousLocationADomesticLocationLasted24Hours">Indicates whether the previous location was a domestic one that lasted 24 hours</param>
        /// <returns></returns>
        public PerDiemResult GetPerdiemResult(IPerdiemTables perdiemTables, ExtendedLocation location, TripDay tripDay, DeductedItems deductedItems, 
                                            string perdiemCountry, string perdiemCurrency, ValueConverterToSpecificCurrency perdiemPackageConverter, 
                                            decimal? distance, PerDiemType perdiemType, TimeSpan totalTripDuration, bool isMultipleDaysTrip,
                                            Dictionary<string, string> userConfigurationSettings, bool?  isInOfficeRegion, bool isPreviousLocationADomesticLocationLasted24Hours = false,
                                            PerDiemDailyExpenses perDiemDailyExpenses = null)
        {
            // Each branch passes only what its strategy needs. A null perdiemTables hands null
            // configuration tables to the input instead of throwing here.
            if (perdiemType == PerDiemType.Time)
            {
                // Only the time input receives the total trip duration, the multi-day flag and
                // whether the previous domestic location lasted 24 hours.
                var timeBasedPerdiemInput = new TimeBasedPerdiemInput(location, deductedItems, perdiemCurrency, 
                                                                     perdiemTables?.PerDiemConfigurationDictionary,
                                                                     tripDay, perdiemCountry, perdiemPackageConverter, 
                                                                     totalTripDuration, isPreviousLocationADomesticLocationLasted24Hours, isMultipleDaysTrip);

                return TimeBasedStrategy.Value.GetDailyPerdiemResult(timeBasedPerdiemInput);
            }
            else if (perdiemType == PerDiemType.Distance)
            {
                // The user-entered distance is used only on this path, together with the
                // distance-specific configuration table.
                var distanceBasedPerdiemInput = new DistanceBasedPerdiemInput(location, deductedItems, perdiemCurrency, 
                                                                              perdiemCountry, 
                                                                              distance, 
                                                                              tripDay, 
                                                                              perdiemTables?.PerDiemConfigurationDistanceDictionary,
                                                                              perdiemPackageConverter);

                return DistanceBasedStrategy.Value.GetDailyPerdiemResult(distanceBasedPerdiemInput);
            }
            else if (perdiemType == PerDiemType.IEG)
            {
                // A supplied isInOfficeRegion takes precedence. Otherwise the user's IEGLocality
                // setting is compared with location.Cities ignoring case; a missing setting counts
                // as not in region. For example, setting "Lyon" against Cities "lyon" gives true.
                // This path reads location, so it must be non-null here.
                return IEGBasedStrategy.Value.GetDailyPerdiemResult(new IEGBasedPerdiemInput(location, deductedItems, perdiemCurrency, perdiemTables?.IEGPerDiemConfigurationDictionary, tripDay, isInOfficeRegion ?? (TryGetSettingByKey(userConfigurationSettings, "IEGLocality", out string region) && string.Equals(region, location.Cities, StringComparison.OrdinalIgnoreCase))));
            }
            else if (perdiemType == PerDiemType.FRPublicSector2006)
            {
                // The day's existing expenses (perDiemDailyExpenses) are passed to a strategy only
                // on this path.
                var input = new FRPublicSectorBasedPerdiemInput(perdiemTables?.PerDiemFRPublicSector2006Configuration, 
                    perDiemDailyExpenses, location, tripDay, perdiemPackageConverter, deductedItems, perdiemCurrency);
                return FRPublicSectorBasedStrategy.Value.GetDailyPerdiemResult(input);
            }
            else
                return null;
        }

        /// <summary>
        /// Applies the strategy's trip-wide adjustment to the summed allowance, using the same type
        /// dispatch as GetPerdiemResult; any other type returns totalAllowanceValue unchanged.
        /// </summary>
        public decimal ApplyGlobalModification(PerDiemType perdiemType, List<PerDiemDailyExpenses> dailyExpenses, decimal totalAllowanceValue)
        {
            if (perdiemType == PerDiemType.Time)
            {
                return TimeBasedStrategy.Value.ApplyGlobalModification(dailyExpenses, totalAllowanceValue);
            }
            else if (perdiemType == PerDiemType.Distance)
            {
                return DistanceBasedStrategy.Value.ApplyGlobalModification(dailyExpenses, totalAllowanceValue);
            }
            else if (perdiemType == PerDiemType.IEG)
            {
                return IEGBasedStrategy.Value.ApplyGlobalModification(dailyExpenses, totalAllowanceValue);
            }
            else if (perdiemType == PerDiemType.FRPublicSector2006)
            {
                return FRPublicSectorBasedStrategy.Value.ApplyGlobalModification(dailyExpenses, totalAllowanceValue);
            }
            else
                return totalAllowanceValue;
        }
    }
}
