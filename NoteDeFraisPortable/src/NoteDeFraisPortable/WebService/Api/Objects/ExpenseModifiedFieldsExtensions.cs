/*
 * Converts an ExpenseModifiedFields flag combination into the list of field names that
 * Constants.ExpenseModifiedFieldsToExpenseField maps each set flag to.
 */
using System.Collections.Generic;

namespace NoteDeFraisPortable.WebService.Api.Objects
{
    public static class ExpenseModifiedFieldsExtensions
    {
        /// <summary>
        /// Tests seven flags in a fixed order: name, category, date, description, payment
        /// instrument, project, value. The output therefore follows that sequence, not the numeric
        /// flag values. For example, a value with ExpenseValue and ExpenseDate set yields two
        /// entries, with the date's field name first. A flag outside these seven adds nothing.
        /// </summary>
        public static List<string> GetModifiedFieldsList(this ExpenseModifiedFields expenseModifiedFields)
        {
            // A new list is built on each call, so callers own the result and may change it.
            var expenseModifiedFieldsList = new List<string>();

            if (expenseModifiedFields.HasFlag(ExpenseModifiedFields.ExpenseName))
                expenseModifiedFieldsList.Add(Constants.ExpenseModifiedFieldsToExpenseField[ExpenseModifiedFields.ExpenseName]);

            if (expenseModifiedFields.HasFlag(ExpenseModifiedFields.ExpenseCategory))
                expenseModifiedFieldsList.Add(Constants.ExpenseModifiedFieldsToExpenseField[ExpenseModifiedFields.ExpenseCategory]);

            if (expenseModifiedFields.HasFlag(ExpenseModifiedFields.ExpenseDate))
                expenseModifiedFieldsList.Add(Constants.ExpenseModifiedFieldsToExpenseField[ExpenseModifiedFields.ExpenseDate]);

            if (expenseModifiedFields.HasFlag(ExpenseModifiedFields.ExpenseDescription))
                expenseModifiedFieldsList.Add(Constants.ExpenseModifiedFieldsToExpenseField[ExpenseModifiedFields.ExpenseDescription]);

            if (expenseModifiedFields.HasFlag(ExpenseModifiedFields.ExpensePaymentInstrument))
                expenseModifiedFieldsList.Add(Constants.ExpenseModifiedFieldsToExpenseField[ExpenseModifiedFields.ExpensePaymentInstrument]);

            if (expenseModifiedFields.HasFlag(ExpenseModifiedFields.ExpenseProject))
                expenseModifiedFieldsList.Add(Constants.ExpenseModifiedFieldsToExpenseField[ExpenseModifiedFields.ExpenseProject]);

            if (expenseModifiedFields.HasFlag(ExpenseModifiedFields.ExpenseValue))
                expenseModifiedFieldsList.Add(Constants.ExpenseModifiedFieldsToExpenseField[ExpenseModifiedFields.ExpenseValue]);

            // Each mapped name appears at most once, because every flag is tested exactly once.
            return expenseModifiedFieldsList;
        }
    }
}
