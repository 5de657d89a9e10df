/*
 * Fixed lookup from an expense count to the multiplier that remains after reduction: 30 maps to
 * 0.8, 60 to 0.6 and 120 to 0.5, so an amount of 100 at key 60 becomes 100 × 0.6 = 60.
 */
using System.Collections.Generic;

namespace NoteDeFraisPortable.Model.PerDiem
{
    public static class ForeignExpenseReduction
    {
        public const int expenseCountFor50PercentReduction = 120;
        public const int expenseCountFor40PercentReduction = 60;
        public const int expenseCountFor20PercentReduction = 30;

        public static readonly Dictionary<int, decimal> reductionRatesForCount = new Dictionary<int, decimal>
        {
            { expenseCountFor50PercentReduction, 0.5m },
            { expenseCountFor40PercentReduction, 0.6m },
            { expenseCountFor20PercentReduction, 0.8m },
        };
    }
}
