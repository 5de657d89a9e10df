using System;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Helpers;
using System.ComponentModel;
using System.Globalization;

namespace NoteDeFraisPortable.WebService.Api.Input
{
    /// <summary>
    /// Quick expense carrying a receipt file as base64 text together with its amount, date and
    /// merchant details.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class QuickExpenseInput
    {
        /// <summary>
        /// Parameterless constructor kept for serializers that build the object before filling its
        /// properties.
        /// </summary>
        public QuickExpenseInput()
        {

        }

        /// <summary>
        /// The transaction date goes in as a DateTime and is stored only as text; a null date
        /// leaves TransactionDateStr null.
        /// </summary>
        public QuickExpenseInput(string fileToSend, string title, decimal? transactionAmount, string vatRates, string vatAmounts, string currencyCode, DateTime? transactionDate, string merchantName,
            string locationCountry, string locationCity, string comment, string merchantExpenseId, bool? isEncrypted, InvoiceUseType? expenseUseType, string paymentTypeCode, string expenseTypeCode, string fileType)
        {
            FileToSend = fileToSend;
            Title = title;
            TransactionAmount = transactionAmount;
            VatRates = vatRates;
            VatAmounts = vatAmounts;
            CurrencyCode = currencyCode;
            // The round-trip format keeps the fraction of a second and the kind, e.g.
            // 2018-06-04T08:30:15.0230000Z for a UTC value, so the string parses back to the same
            // instant.
            TransactionDateStr = transactionDate?.ToString("o", CultureInfo.InvariantCulture);
            MerchantName = merchantName;
            LocationCountry = locationCountry;
            LocationCity = locationCity;
            Comment = comment;
            MerchantExpenseId = merchantExpenseId;
            IsEncrypted = isEncrypted;
            ExpenseUseType = expenseUseType;
            PaymentTypeCode = paymentTypeCode;
            ExpenseTypeCode = expenseTypeCode;
            FileType = fileType;
        }

        /// <summary>
        /// The file to send on base64.
        /// </summary>
        [DataMember(IsRequired = true)]
        [Description("The file to send on base64.")]
        public string FileToSend { get; set; }

        /// <summary>
        /// Title of the expense.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("Title of the expense.")]
        public string Title { get; set; }

        /// <summary>
        /// Transaction amount of the expense.
        /// </summary>
        [DataMember(IsRequired = true)]
        [Description("Transaction amount of the expense.")]
        public decimal? TransactionAmount { get; set; }

        /// <summary>
        ///  Vate rates of the expense.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("Vate rates of the expense.")]
        public string VatRates { get; set; }

        /// <summary>
        /// Vate amounts of the expense.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("Vate amounts of the expense.")]
        public string VatAmounts { get; set; }

        /// <summary>
        /// Currency code of the expense.
        /// </summary>
        [DataMember(IsRequired = true)]
        [Description("Currency code of the expense.")]
        public string CurrencyCode { get; set; }

        /// <summary>
        /// Transaction date of the expense. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z
        /// </summary>
        [DataMember(Name = "TransactionDate", IsRequired = true)]
        public string TransactionDateStr { get; set; }

        /// <summary>
        /// Transaction date of the expense. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z
        /// </summary>
        [Description("Transaction date of the expense. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z")]
        public DateTime? TransactionDate
        {
            // Read from TransactionDateStr, which is the only date member that is serialised.
            get
            {
                // TryParse uses the current culture, and a UTC string comes back converted to
                // local time; a null, empty or unparsable string gives null rather than an error.
                if (DateTime.TryParse(TransactionDateStr, out var result))
                {
                    return result;
                }

                return null;
            }
            // The setter does nothing, so assigning TransactionDate has no effect; set the date
            // through the constructor or TransactionDateStr.
            set { }
        }

        /// <summary>
        /// Merchant name of the expense.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("Merchant name of the expense.")]
        public string MerchantName { get; set; }

        /// <summary>
        /// Location country of the expense.
        /// </summary>
        [DataMember(IsRequired = true)]
        [Description("Location country of the expense.")]
        public string LocationCountry { get; set; }

        /// <summary>
        /// Location city of the expense.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("Location city of the expense.")]
        public string LocationCity { get; set; }

        /// <summary>
        /// Comment of the expense.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("Comment of the expense.")]
        public string Comment { get; set; }

        /// <summary>
        /// Unique expense identifier of the merchant.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("Unique expense identifier of the merchant.")]
        public string MerchantExpenseId { get; set; }

        /// <summary>
        /// If the expense is encrypted ot not.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("If the expense is encrypted ot not.")]
        public bool? IsEncrypted { get; set; }

        /// <summary>
        /// Enum flag attribute which is the use type of the expense: <see cref="InvoiceUseType"/>.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("Enum flag attribute which is the use type of the expense: ")]
        public InvoiceUseType? ExpenseUseType { get; set; }

        /// <summary>
        /// Payment type code of the expense.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("Payment type code of the expense.")]
        public string PaymentTypeCode { get; set; }

        /// <summary>
        /// Type code of the expense.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("Type code of the expense.")]
        public string ExpenseTypeCode { get; set; }

        /// <summary>
        /// File type of the expense. Should be the same type of the encoded file or an error will occur. 
        /// </summary>
        [DataMember(IsRequired = true)]
        [Description("File type of the expense. Should be the same type of the encoded file or an error will occur.")]
        public string FileType { get; set; }
    }
}
