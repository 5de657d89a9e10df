/*
 * Abstract base for per-day per-diem strategy inputs, declaring a location, deducted items and a
 * currency, with a protected parameterless constructor.
 */
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.PerDiem;

namespace NoteDeFraisPortable.Helpers.PerdiemStrategies
{
    public abstract class BasePerdiemStrategyDailyInput
    {
        private ExtendedLocation Location { get; }

        private DeductedItems DeductedItems { get; }
        private string PerdiemCurrency { get; }

        protected BasePerdiemStrategyDailyInput()
        {
        }
    }
}
