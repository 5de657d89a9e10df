/*
 * Holds one trip day's inputs for the time-based per diem strategy, which accepts it after a type
 * check. Each value is set once in the constructor and exposed through a getter-only property.
 */
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.PerDiem;
using System;
using System.Collections.Generic;

namespace NoteDeFraisPortable.Helpers.PerdiemStrategies
{
    public class TimeBasedPerdiemInput : BasePerdiemStrategyDailyInput
    {
        public TimeBasedPerdiemInput(ExtendedLocation location, DeductedItems deductedItems, string perdiemCurrency, Dictionary<string, List<PerDiemTable>> perDiemConfigurationDictionary, TripDay tripDay, string perdiemCountry, ValueConverterToSpecificCurrency perdiemPackageConverter, TimeSpan totalTripDuration, bool isPreviousLocationADomesticLocationLasted24Hours, bool isMultipleDaysTrip)
        {
            Location = location;
            DeductedItems = deductedItems;
            PerdiemCurrency = perdiemCurrency;
            PerDiemConfigurationDictionary = perDiemConfigurationDictionary;
            TripDay = tripDay;
            PerdiemCountry = perdiemCountry;
            PerdiemPackageConverter = perdiemPackageConverter;
            TotalTripDuration = totalTripDuration;
            IsPreviousLocationADomesticLocationLasted24Hours = isPreviousLocationADomesticLocationLasted24Hours;
            IsMultipleDaysTrip = isMultipleDaysTrip;
        }
        public ExtendedLocation Location { get; }
        public DeductedItems DeductedItems { get; }
        public string PerdiemCurrency { get; }
        /// <summary>
        /// The strategy looks this dictionary up with Location.Countries, so it is keyed by country
        /// text.
        /// </summary>
        public Dictionary<string, List<PerDiemTable>> PerDiemConfigurationDictionary { get; }
        public TripDay TripDay { get; }
        /// <summary>
        /// This is compared against "DE" and "PL" to choose the country-specific rules. Any other
        /// value yields a zero base rate.
        /// </summary>
        public string PerdiemCountry { get; }
        /// <summary>
        /// This delegate is called with an amount and its source currency, and returns the amount
        /// in the per diem currency.
        /// </summary>
        public ValueConverterToSpecificCurrency PerdiemPackageConverter { get; }
        /// <summary>
        /// This is only read on DE first and last days, where it is compared against 8 hours.
        /// </summary>
        public TimeSpan TotalTripDuration { get; }
        /// <summary>
        /// When true, a PL day reads its rate from the table's domestic after-24-hour array.
        /// </summary>
        public bool IsPreviousLocationADomesticLocationLasted24Hours { get; }
        /// <summary>
        /// This only matters for DE, where it enables the special first-day and last-day rules.
        /// </summary>
        public bool IsMultipleDaysTrip { get; }
    }
}
