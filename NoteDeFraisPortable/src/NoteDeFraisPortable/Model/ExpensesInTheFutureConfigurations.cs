namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// The company's policy on expenses dated in the future (company setting "ExpensesInTheFutureConfigurations"):
    /// whether it applies, to which kinds of expense, and how many days ahead a date may be.
    /// </summary>
    public class ExpensesInTheFutureConfigurations
    {
        public bool IsActive { get; set; }

        public ExpenseInFutureUseTypeEnum ExpenseInFutureUseTypes { get; set; }

        /// <summary>
        /// Null lets any future date through.
        /// </summary>
        public int? MaxAllowedDurationInDays { get; set; }

        public bool IsExpenseInFutureUseTypeIncluded(ExpenseInFutureUseTypeEnum useType)
        {
            return (ExpenseInFutureUseTypes & useType) == useType;
        }
    }
}
