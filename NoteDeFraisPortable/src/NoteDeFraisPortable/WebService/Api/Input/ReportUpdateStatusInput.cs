using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.WebService.Api.Interfaces;
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService.Api.Input
{
    /// <summary>
    /// Request to change the status of a report, optionally rejecting some of its invoices and
    /// setting an accounting period.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ReportUpdateStatusInput : IUpdateMissionStateInput
    {
        /// <summary>
        /// Marks this as the constructor Json.NET must use, so it does not pick the constructor
        /// with parameters when reading input.
        /// </summary>
        [JsonConstructor]
        public ReportUpdateStatusInput()
        {
        }

        /// <summary>
        /// Only the operation is needed; an omitted rejection list stays null rather than empty, so
        /// readers must handle null.
        /// </summary>
        public ReportUpdateStatusInput(OperationType operation, List<Guid> invoiceIdsToReject = null, string accountingPeriod = null, string message = null)
        {
            Operation = operation;
            InvoiceIdsToReject = invoiceIdsToReject;
            AccountingPeriod = accountingPeriod;
            Message = message;
        }

        /// <summary>
        /// The operation type that will be applied to the report : <see cref="OperationType"/>
        /// </summary>
        [DataMember(IsRequired = true)]
        [Description("The operation type that will be applied to the report : ")]
        public OperationType Operation { get; set; }

        /// <summary>
        /// The update comment that will be shown to the report's owner
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("The update comment that will be shown to the report's owner.")]
        public string Message { get; set; }

        /// <summary>
        /// List of invoices'identifiers to reject
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("List of invoices'identifiers to reject.")]
        public List<Guid> InvoiceIdsToReject { get; set; }

        /// <summary>
        /// The accounting period of the report
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("The accounting period of the report.")]
        public string AccountingPeriod { get; set; }
    }
}
