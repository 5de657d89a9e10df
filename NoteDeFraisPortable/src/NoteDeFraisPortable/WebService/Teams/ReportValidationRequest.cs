/*
 * Describes a report sent for validation: the submitter's identity, totals already formatted as
 * strings in report and local currency, a broken-rules flag and the validator's language, plus the
 * per-expense details.
 */
using NoteDeFraisPortable.Model;
using System.Collections.Generic;

namespace NoteDeFraisPortable.WebService.Teams
{
    public class ReportValidationRequest
    {
        public System.Guid Id { get; set; }

        public string UserFirstName { get; set; }

        public string UserLastName { get; set; }

        public string UserMail { get; set; }

        public string TotalAmount { get; set; }

        public string TotalToBeRefunded { get; set; }

        public string TotalAmountInLocalCurrency { get; set; }

        public string TotalToBeRefundedInLocalCurrency { get; set; }

        public string ReportCurrency { get; set; }

        public string ReportDescription { get; set; }

        public string LocalCurrency { get; set; }

        public bool HasBrokenRules { get; set; }

        public string ReportName { get; set; }

        public string ValidatorLanguage { get; set; }

        public List<ExpenseNotification> ExpenseNotifications { get; set; }

        /// <summary>
        /// Joins the two name parts with one space, and a null part becomes empty text; for
        /// example, a null first name with last name "X" gives " X".
        /// </summary>
        public string GetFullName()
        {
            return UserFirstName + " " + UserLastName;
        }
    }        
}
