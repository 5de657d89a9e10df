/*
 * Plain carriers for expense notifications. ExpenseNotification describes one expense, and
 * ExpensesNotificationRequest groups a list of them with the validator's language.
 * ReportValidationRequest and ReportValidationResponse in this document also reuse
 * ExpenseNotification. The constructors copy their arguments as given, without validation. The
 * list reference is stored rather than copied, so later changes to it by the caller show through.
 */
using System.Collections.Generic;

namespace NoteDeFraisPortable.WebService.Teams
{
    public class ExpenseNotification
    {
        /// <summary>
        /// Date and amount may be null. The formatted amount is passed in separately from the raw
        /// amount and currency, so nothing here keeps them consistent.
        /// </summary>
        public ExpenseNotification(
            System.Guid id,
            string expenseTitle,
            System.DateTime? expenseDate,
            decimal? expenseAmount,
            string expenseCurrency,
            string formattedExpenseAmount,
            string categoryName,
            string imageUrl, 
            bool expenseHasBrokenRules)
        {
            Id = id;
            ExpenseTitle = expenseTitle;
            ExpenseDate = expenseDate;
            ExpenseAmount = expenseAmount;
            ExpenseCurrency = expenseCurrency;
            FormattedExpenseAmount = formattedExpenseAmount;
            CategoryName = categoryName;
            ImageUrl = imageUrl;
            ExpenseHasBrokenRules = expenseHasBrokenRules;
        }

        public System.Guid Id { get; set; }

        public string ExpenseTitle { get; set; }

        public System.DateTime? ExpenseDate { get; set; }

        public decimal? ExpenseAmount { get; set; }

        public string ExpenseCurrency { get; set; }

        public string FormattedExpenseAmount { get; set; }

        public string CategoryName { get; set; }

        public string ImageUrl { get; set; }

        public bool ExpenseHasBrokenRules { get; set; }

    }

    public class ExpensesNotificationRequest
    {
        public ExpensesNotificationRequest(string validatorLanguage, List<ExpenseNotification> expenseNotifications)
        {
            ValidatorLanguage = validatorLanguage;
            ExpenseNotifications = expenseNotifications;
        }

        public string ValidatorLanguage { get; set; }
        public List<ExpenseNotification> ExpenseNotifications { get; set; }
    }
}
