/*
 * Declares a strategy that computes one day's per-diem result and, separately, turns a list of
 * daily expenses and a total into a decimal.
 */
using System.Collections.Generic;
using NoteDeFraisPortable.Model.PerDiem;

namespace NoteDeFraisPortable.Helpers.PerdiemStrategies
{
    public interface IPerdiemStrategy
    {
        PerDiemResult GetDailyPerdiemResult(BasePerdiemStrategyDailyInput input);
        decimal ApplyGlobalModification(List<PerDiemDailyExpenses> dailyExpenses, decimal totalAllowanceValue);
    }
}
