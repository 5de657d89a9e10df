/*
 * Carries everything DistanceBasedPerdiemStrategy needs to price one trip day. That is the visited
 * place, the deducted meal and night flags, the per diem currency and country codes, the travel
 * distance, the day itself, a table of configurations keyed by distance, and a converter for
 * package amounts. The constructor only stores its arguments in get-only properties, so the values
 * are fixed once built. The strategy downcasts its base input to this type and returns null for
 * any other type.
 */
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.PerDiem;
using System.Collections.Generic;
namespace NoteDeFraisPortable.Helpers.PerdiemStrategies
{
    public class DistanceBasedPerdiemInput : BasePerdiemStrategyDailyInput
    {
        public DistanceBasedPerdiemInput(ExtendedLocation location,
            DeductedItems deductedItems,
            string perdiemCurrency,
            string perdiemCountry,
            decimal? distance,
            TripDay tripDay,
            Dictionary<decimal, List<PerDiemDistanceMatrixConfig>> perDiemConfigurationDistanceDictionary,
            ValueConverterToSpecificCurrency perdiemPackageConverter)
        {
            Location = location;
            DeductedItems = deductedItems;
            PerdiemCurrency = perdiemCurrency;
            PerdiemCountry = perdiemCountry;
            Distance = distance;
            TripDay = tripDay;
            PerDiemConfigurationDistanceDictionary = perDiemConfigurationDistanceDictionary;
            PerdiemPackageConverter = perdiemPackageConverter;
        }

        public ExtendedLocation Location { get; }
        public DeductedItems DeductedItems { get; }
        public string PerdiemCurrency { get; }
        public string PerdiemCountry { get; }
        public decimal? Distance { get; }
        public TripDay TripDay { get; }
        /// <summary>
        /// Keys are distance thresholds. The strategy takes the largest key not above Distance,
        /// then chooses among that key's list by location.
        /// </summary>
        public Dictionary<decimal, List<PerDiemDistanceMatrixConfig>> PerDiemConfigurationDistanceDictionary { get; }
        public ValueConverterToSpecificCurrency PerdiemPackageConverter { get; }
    }
}
