/*
 * Budget totals where a null input becomes 0.
 */
namespace NoteDeFraisPortable.Model.Payment
{
    public class BudgetsAmounts
    {
        public BudgetsAmounts()
        {
        }

        /// <summary>
        /// GetValueOrDefault turns null into 0, so both totals are always set.
        /// </summary>
        public BudgetsAmounts(decimal? totalSpent, decimal? totalAvailable)
        {
            TotalAvailable = totalAvailable.GetValueOrDefault();
            TotalSpent = totalSpent.GetValueOrDefault();
        }

        public decimal TotalSpent { get; set; }

        public decimal TotalAvailable { get; set; }
    }
}
