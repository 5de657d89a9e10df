/*
 * Describes the outcome of a report validation: its new state, the validator, any rejection
 * reason, a link, totals pre-formatted in the report and owner currencies, and the expenses. The
 * usings sit inside the namespace, so "Model" resolves against the enclosing namespaces.
 */
namespace NoteDeFraisPortable.WebService.Teams
{
    using System.Collections.Generic;
    using Model;

    public class ReportValidationResponse
    {
        public System.Guid Id { get; set; }

        public MissionState State { get; set; }

        public string ReportName { get; set; }

        public string ReportDescription { get; set; }

        public string ValidatorFullName { get; set; }

        public string ValidatorMail { get; set; }

        public string RejectionReason { get; set; }

        /// <summary>
        /// Kept as a Uri rather than a string, so the value is already parsed as an absolute or
        /// relative address.
        /// </summary>
        public System.Uri OpenInBrateraUrl { get; set; }

        public string TotalAmount { get; set; }

        public string TotalToBeRefunded { get; set; }

        public string TotalAmountInOwnerCurrency { get; set; }

        public string TotalToBeRefundedInOwnerCurrency { get; set; }

        public string OwnerLanguage { get; set; }

        public bool HasBrokenRules { get; set; }

        public List<ExpenseNotification> Expenses { get; set; }
    }
}
