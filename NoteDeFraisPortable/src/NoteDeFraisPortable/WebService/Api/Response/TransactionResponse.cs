using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using NoteDeFraisPortable.Model.Card;
using NoteDeFraisPortable.WebService.Api.Enums;
using NoteDeFraisPortable.WebService.Api.Interfaces;

namespace NoteDeFraisPortable.WebService.Api.Response
{
    /// <summary>
    /// A transaction imported from a bank account
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class TransactionResponse : ITransactionResponse
    {
        /// <summary>
        /// Mandatory constructor.
        /// </summary>
        [JsonConstructor]
        public TransactionResponse()
        { }

        /// <summary>
        /// Identifier.
        /// </summary>
        [DataMember, Description("The transaction Id.")]
        public Guid Id { get; set; }

        /// <summary>
        /// Source.
        /// </summary>
        [DataMember, Description("The source of the transaction.")]
        public TransactionSourceEnum Source { get; set; }

        /// <summary>
        /// Employee name.
        /// </summary>
        [DataMember, Description("The employee name.")]
        public string EmployeeName { get; set; }

        /// <summary>
        /// Transaction date.
        /// </summary>
        [DataMember, JsonConverter(typeof(IsoDateTimeConverterFixedFormat)), Description("The transaction date. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z")]
        public DateTime TransactionDate { get; set; }

        /// <summary>
        /// Debit date.
        /// </summary>
        [DataMember, JsonConverter(typeof(IsoDateTimeConverterFixedFormat)), Description("The debit date. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z")]
        public DateTime? DebitDate { get; set; }

        /// <summary>
        /// Merchant name for the transaction.
        /// </summary>
        [DataMember, Description("The merchant name of the transaction.")]
        public string MerchantName { get; set; }

        /// <summary>
        /// Original amount.
        /// </summary>
        [DataMember, Description("The original amount of the transaction.")]
        public decimal OriginalAmount { get; set; }

        /// <summary>
        /// Original currency declared in the bank account.
        /// </summary>
        [DataMember, Description("The original currency of the transaction.")]
        public string OriginalAmountCurrency { get; set; }

        /// <summary>
        /// Converted amount of the transaction.
        /// </summary>
        [DataMember, Description("The converted amount of the transaction.")]
        public decimal Amount { get; set; }

        /// <summary>
        /// Converted currency of the transaction.
        /// </summary>
        [DataMember, Description("The converted currency of the transaction.")]
        public string AmountCurrency { get; set; }

        /// <summary>
        /// State of the transaction according to existing relations.
        /// </summary>
        [DataMember, Description("The transaction state.")]
        public TransactionState TransactionState { get; set; }

        /// <summary>
        /// State of the linked expense if exists.
        /// </summary>
        [DataMember, Description("The linked expense state.")]
        public ExpenseState? ExpenseState { get; set; }

        /// <summary>
        /// The linked expense if exists.
        /// </summary>
        [DataMember, Description("The expense id.")]
        public Guid? ExpenseId { get; set; }

        /// <summary>
        /// The linked budget name if exists.
        /// </summary>
        [DataMember, Description("The budget name.")]
        public string BudgetName { get; set; }

        /// <summary>
        /// The linked label.
        /// </summary>
        [DataMember, Description("The label of the transaction (only when the source is FromImport).")]
        public string Label { get; set; }
    }
}
