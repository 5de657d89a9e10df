/*
 * Holds one trip day's inputs for the IEG-based per diem strategy, which accepts it after a type
 * check. Each value is set once in the constructor and exposed through a getter-only property.
 */
using System.Collections.Generic;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.PerDiem;

namespace NoteDeFraisPortable.Helpers.PerdiemStrategies
{
    public class IEGBasedPerdiemInput : BasePerdiemStrategyDailyInput
    {
        public IEGBasedPerdiemInput(ExtendedLocation location, DeductedItems deductedItems, string perdiemCurrency, Dictionary<string, List<IEGPerdiemConfig>> iegPerDiemConfigurationDictionary, TripDay tripDay, bool isInOfficeRegion)
        {
            Location = location;
            DeductedItems = deductedItems;
            PerdiemCurrency = perdiemCurrency;
            IEGPerDiemConfigurationDictionary = iegPerDiemConfigurationDictionary;
            TripDay = tripDay;
            IsInOfficeRegion = isInOfficeRegion;
        }

        public ExtendedLocation Location { get; }
        public DeductedItems DeductedItems { get; }
        public string PerdiemCurrency { get; }
        /// <summary>
        /// The strategy looks this dictionary up with Location.Cities, so it is keyed by city text.
        /// One city may map to several tables with different date ranges.
        /// </summary>
        public Dictionary<string, List<IEGPerdiemConfig>> IEGPerDiemConfigurationDictionary { get; }
        public TripDay TripDay { get; }
        /// <summary>
        /// The strategy receives this as its reduction switch. When true, lunch and dinner each
        /// lose 10 percent of the lunch rate.
        /// </summary>
        public bool IsInOfficeRegion { get; }
    }
}
