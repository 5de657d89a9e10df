/*
 * Bundles the per-day arguments for FRPublicSectorBasedPerdiemStrategy: the public sector
 * configuration, the day's expense record, the place, the trip day, a currency converter, the
 * deducted flags and the target currency. Values are set once in the constructor and exposed
 * read-only.
 */
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.PerDiem;
namespace NoteDeFraisPortable.Helpers.PerdiemStrategies
{
    public class FRPublicSectorBasedPerdiemInput : BasePerdiemStrategyDailyInput
    {
        public FRPublicSectorBasedPerdiemInput(FRPublicSectorPerdiemConfig perdiemFRPublicSectorConfig,
            PerDiemDailyExpenses perdiemDailyExpenses,
            ExtendedLocation location,
            TripDay tripDay,
            ValueConverterToSpecificCurrency perdiemPackageConverter,
            DeductedItems deductedItems,
            string perdiemCurrency)
        {
            Location = location;
            DeductedItems = deductedItems;
            PerdiemCurrency = perdiemCurrency;
            TripDay = tripDay;
            PerdiemDailyExpenses = perdiemDailyExpenses;
            PerdiemFRPublicSectorConfig = perdiemFRPublicSectorConfig;
            PerdiemPackageConverter = perdiemPackageConverter;
        }

        public ExtendedLocation Location { get; }
        public DeductedItems DeductedItems { get; }
        public string PerdiemCurrency { get; }
        public TripDay TripDay { get; }
        /// <summary>
        /// The strategy reads attached files from this record, and a local meal counts only when a
        /// file is stored under that meal's flag.
        /// </summary>
        public PerDiemDailyExpenses PerdiemDailyExpenses { get; }
        public FRPublicSectorPerdiemConfig PerdiemFRPublicSectorConfig { get; }
        public ValueConverterToSpecificCurrency PerdiemPackageConverter { get; }
    }
}
