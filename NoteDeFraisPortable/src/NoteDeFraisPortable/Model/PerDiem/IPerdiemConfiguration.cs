/*
 * Per-diem configuration for one year; it adds currency, country, active flag, type and
 * calculation period to IPerdiemTables, and the nullable members may be unset.
 */
namespace NoteDeFraisPortable.Model.PerDiem
{
	public interface IPerdiemConfiguration : IPerdiemTables
    {
        int Year { get; }
        string PerDiemConfigurationCurrency { get; }
        bool? IsActive { get; }
        string PerdiemCountry { get; }
        PerDiemType? PerdiemType { get; }
        PerdiemCalculationPeriodType? PerdiemCalculationPeriodType { get; }
    }
}
