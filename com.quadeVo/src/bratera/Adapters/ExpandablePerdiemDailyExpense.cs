/*
 * Pairs one per-diem daily expense record with a mutable IsExpanded flag, which is false until
 * set.
 */
using NoteDeFraisPortable.Model.PerDiem;

namespace com.quadevo.bratera.Adapters
{
    public class ExpandablePerdiemDailyExpense
    {
        public PerDiemDailyExpenses DailyExpense;

        public bool IsExpanded;

        public ExpandablePerdiemDailyExpense(PerDiemDailyExpenses dailyExpense)
        {
            DailyExpense = dailyExpense;
        }
    }
}
