using System;
using NoteDeFraisPortable.Model;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.ComponentModel;

namespace NoteDeFraisPortable.WebService.Api.Input
{
    /// <summary>
    /// Request to group expenses into a report and send it for validation for the user named by
    /// mail.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class SubmitExpensesForValidationInput
    {
        /// <summary>
        /// Parameterless constructor kept for serializers that build the object before filling its
        /// properties.
        /// </summary>
        public SubmitExpensesForValidationInput()
        {
        }

        /// <summary>
        /// The description is optional and stays null when omitted; the expense list is stored as
        /// given, not copied.
        /// </summary>
        public SubmitExpensesForValidationInput(string reportName, List<Guid> expensesIds, string userMail, string reportDescription = null)
        {
            ReportName = reportName;
            ExpensesIds = expensesIds;
            UserMail = userMail;
            ReportDescription = reportDescription;
        }

        /// <summary>
        /// The list of expenses unique identifiers to send for validation.
        /// </summary>
        [DataMember(IsRequired = true)]
        [Description("The list of expenses unique identifiers to send for validation.")]
        public List<Guid> ExpensesIds { get; set; }

        /// <summary>
        /// The mail of the user.
        /// </summary>
        [DataMember(IsRequired = true)]
        [Description("The mail of the user.")]
        public string UserMail { get; set; }

        /// <summary>
        /// The name of the sent report.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("The name of the sent report.")]
        public string ReportName { get; set; }

        /// <summary>
        /// The description of the sent report.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("The description of the sent report.")]
        public string ReportDescription { get; set; }
    }
}
