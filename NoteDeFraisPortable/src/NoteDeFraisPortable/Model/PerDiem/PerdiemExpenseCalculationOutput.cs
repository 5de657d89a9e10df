/*
 * Result of a per-diem expense calculation: the computed expenses together with the currency,
 * country, optional calculation period type and per-diem type that were used.
 */
namespace NoteDeFraisPortable.Model.PerDiem
{
    public class PerdiemExpenseCalculationOutput
    {
        public PerDiemExpenses PerDiemExpenses { get; set; }
        public string PerdiemCurrency { get; set; }
        public string PerdiemCountry  { get; set; }
        public PerdiemCalculationPeriodType? PerdiemCalculationPeriodType  { get; set; }
        public PerDiemType PerDiemType  { get; set; }
    }
}
