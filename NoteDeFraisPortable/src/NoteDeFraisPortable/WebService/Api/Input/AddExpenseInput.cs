namespace NoteDeFraisPortable.WebService.Api.Input
{
    using Bratera.Foundations.DotNetExtensions;
    using Helpers;
    using Model;
    using NoteDeFraisPortable.Helpers;
    using NoteDeFraisPortable.WebService.Api.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.Serialization;

    /// <summary>
    /// Shares its contract namespace with the other input types, and the namespace must match what
    /// clients send.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class AddExpenseInput : IAddOrUpdateExpenseInput
    {
        #region [DataMemeber] AddExpense

        /// <summary>
        /// The mail of the user.
        /// </summary>
        [DataMember(IsRequired = true), Description("The mail of the user.")]
        public string UserMail { get; set; }

        /// <summary>
        /// The name of the expense.
        /// </summary>
        [DataMember(IsRequired = true), Description("The name of the expense.")]
        public string Name { get; set; }

        /// <summary>
        /// The value of the expense.
        /// </summary>
        [DataMember(IsRequired = true), Description("The value of the expense.")]
        public decimal Value { get; set; }

        /// <summary>
        /// The category unique identifier of the expense.
        /// </summary>
        [DataMember(IsRequired = true), Description("The category unique identifier of the expense.")]
        public Guid CategoryId { get; set; }

        /// <summary>
        /// The currency of the expense: EUR, USD....
        /// </summary>
        [DataMember(IsRequired = true), Description("The currency of the expense: EUR, USD....")]
        public string Currency { get; set; }

        /// <summary>
        /// The country of the expense: FR, ES....
        /// </summary>
        [DataMember(IsRequired = true), Description("The country of the expense: FR, ES....")]
        public string Country { get; set; }

        /// <summary>
        /// The payment instrument unique identifier of the expense.
        /// </summary>
        [DataMember(IsRequired = false), Description("The payment instrument unique identifier of the expense.")]
        public Guid? PaymentInstrumentId { get; set; }

        /// <summary>
        /// The project unique identifier of the expense. 
        /// </summary>
        [DataMember(IsRequired = false), Description("The project unique identifier of the expense.")]
        public Guid? ProjectId { get; set; }

        /// <summary>
        /// Specifies whether the expense is reimbursable or not.
        /// If Null, the default value is True.
        /// </summary>
        [DataMember(IsRequired = false), Description("Specifies whether the expense is reimbursable or not. If Null, the default value is True.")]
        public bool? ToReimburse { get; set; }

        /// <summary>
        /// Specifies whether the expense is billable to the client or not.
        /// If Null, the default value is False.
        /// </summary>
        [DataMember(IsRequired = false), Description("Specifies whether the expense is billable to the client or not. If Null, the default value is False.")]
        public bool? IsBillable { get; set; }

        /// <summary>
        /// The report unique identifier of the expense, if specified, the 
        /// expense will be linked with the report automatically. 
        /// </summary>
        [DataMember(IsRequired = false), Description("The report unique identifier of the expense, if specified, the expense will be linked with the report automatically.")]
        public Guid? ReportId { get; set; }

        /// <summary>
        /// The mission order unique identifier of the expense, if specified, the 
        /// expense will be linked with the mission order automatically. 
        /// </summary>
        [DataMember(IsRequired = false), Description("The mission order unique identifier of the expense, if specified, the expense will be linked with the mission order automatically.")]
        public Guid? MissionOrderId { get; set; }

        /// <summary>
        /// The wire name is "DateExpense", while the typed DateExpense below is computed from this
        /// string and is not serialized itself.
        /// </summary>
        [DataMember(Name = "DateExpense", IsRequired = false)]
        public string DateExpenseStr { get; set; }
        /// <summary>
        /// The date of the expense. 
        /// It respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z.
        /// If Null, the default value is the date of today.
        /// </summary>
        [Description("The date of the expense. It respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z. If Null, the default value is the date of today.")]
        public DateTime DateExpense
        {
            // The property has no setter, so the date can only change through DateExpenseStr.
            get
            {
                // Parsing is delegated to SerializationHelpers. A null result means the string was
                // missing or could not be read.
                var date = SerializationHelpers.ParseStringToDateTime(DateExpenseStr);
                // The fallback is evaluated on every read, so two reads of a missing date can
                // return different instants. The fallback value is in UTC.
                return date.HasValue ? date.Value : DateTime.UtcNow;
            }
        }

        /// <summary>
        /// The offset value of the expense date.
        /// </summary>
        [DataMember(IsRequired = false), Description("The offset value of the expense date.")]
        public int? DateExpenseOffset { get; set; }

        /// <summary>
        /// Represents the number of invited person of the expense (user and coworkers) 
        /// and the number of nights for the lodging category.
        /// </summary>
        [DataMember(IsRequired = false), Description("Represents the number of invited person of the expense (user and coworkers) and the number of nights for the lodging category.")]
        public decimal? Units { get; set; }

        /// <summary>
        /// The description of the expense.
        /// </summary>
        [DataMember(IsRequired = false), Description("The description of the expense.")]
        public string Description { get; set; }

        /// <summary>
        /// The merchant information of the expense.
        /// </summary>
        /// 
        [DataMember(IsRequired = false), Description("The merchant information of the expense.")]
        public MerchantInput MerchantInput { get; set; }

        /// <summary>
        /// The list of coworkers mails of the expense.
        /// </summary>
        [DataMember(IsRequired = false), Description("The list of coworkers mails of the expense.")]
        public List<string> CoworkersMails { get; set; }

        /// <summary>
        /// The list of the custom fields 
        /// unique identifiers with their corresponding values of the expense.
        /// </summary>
        [DataMember(IsRequired = false), Description("The list of the custom fields unique identifiers with their corresponding values of the expense.")]
        public string CustomFieldsWithValuesStr { get; set; }

        /// <summary>
        /// The expense photo file if needed to send on base64.
        /// </summary>
        [DataMember(IsRequired = false), Description("The expense photo file if needed to send on base64.")]
        public string ExpensePhoto { get; set; }

        /// <summary>
        /// The expense attached file if needed to send on base64.
        /// </summary>
        [DataMember(IsRequired = false), Description("The expense attached file if needed to send on base64.")]
        public string AttachedFile { get; set; }

        /// <summary>
        /// Type of the expense attached file: jpg, pdf...
        /// </summary>
        [DataMember(IsRequired = false), Description("Type of the expense attached file: jpg, pdf...")]
        public string AttachedFileType { get; set; }

        /// <summary>
        /// The Vat input values of the expense.
        /// </summary>
        [DataMember(IsRequired = false), Description("The Vat input values of the expense.")]
        public VatInput VATInput { get; set; }

        /// <summary>
        /// Stores the dictionary as JSON text, which is the form that is serialized and copied into
        /// the invoice's CustomFieldsStr.
        /// </summary>
        public void SetCustomFieldsWithValuesStr(Dictionary<Guid, string> customFieldsWithValues)
        {
            // This replaces any previous value. Keys are the custom field identifiers.
            CustomFieldsWithValuesStr = customFieldsWithValues.ToSerializedString(SerializationType.JSON);
        }

        /// <summary>
        /// Reads the dictionary back from the JSON text.
        /// </summary>
        public Dictionary<Guid, string> GetCustomFieldsWithValues()
        {
            // Any failure while deserializing, such as malformed JSON, is swallowed here.
            try
            {
                // Expects a JSON object whose keys are GUIDs and whose values are strings.
                return CustomFieldsWithValuesStr.FromSerializedString<Dictionary<Guid, string>>(SerializationType.JSON);
            }
            catch (Exception)
            {
                // A failed read gives a fresh, empty dictionary, so callers cannot tell bad input
                // from no custom fields.
                return new Dictionary<Guid, string>();
            }
        }

        #endregion
        #region Public Metods

        /// <summary>
        /// Builds a new Invoice from this input, applying the documented defaults. ToReimburse
        /// falls back to true and IsBillable falls back to false. The country is upper-cased, so
        /// "fr" becomes "FR". HasPhoto depends only on whether ExpensePhoto holds non-blank text.
        /// AttachedFilesCount is always 0 or 1. The photo and file contents themselves are not
        /// copied onto the invoice.
        /// </summary>
        public Invoice GetInvoice()
        {
            // DateExpense is read once here, so a missing date yields a single "now" for the
            // invoice, next to its own DateCreation.
            var invoice = new Invoice
            {
                Name = Name,
                PaymentInstrument_Id = PaymentInstrumentId,
                Category_Id = CategoryId,
                DateInvoice = DateExpense,
                DateUtcOffset = DateExpenseOffset,
                Description = Description,
                Currency = Currency,
                MerchantName = MerchantInput?.MerchantName,
                MerchantVatNumber = MerchantInput?.MerchantVatNumber,
                MerchantCountry = this.Country?.ToUpperInvariant(),
                MerchantCity = MerchantInput?.MerchantCity,
                MerchantZipCode = MerchantInput?.MerchantZipCode,
                Value = this.Value,
                SyncState = SyncState.NotSynchronized,
                Project_Id = ProjectId,
                UseType = InvoiceUseType.Invoice,
                DateCreation = DateTime.UtcNow,
                Source = InvoiceSource.API,
                HasPhoto = !string.IsNullOrWhiteSpace(ExpensePhoto),
                CustomFieldsStr = CustomFieldsWithValuesStr,
                Units = this.Units,
                AttachedFilesCount = string.IsNullOrWhiteSpace(AttachedFile) ? 0 : 1,
                IsBillable = this.IsBillable.GetValueOrDefault(),
                ToReimburse = this.ToReimburse.HasValue ? this.ToReimburse.GetValueOrDefault() : true
            };

            // VAT is set only when VAT input was supplied. Otherwise the invoice keeps whatever
            // the constructor gave it.
            if (this.VATInput != null)
                invoice.SetVAT(new VAT(this.VATInput));

            // A null or empty list skips SetCoworkers entirely.
            if (!CoworkersMails.IsNullOrEmpty())
            {
                var coworkers = CoworkersMails
                    .Where(coworkerMail => !string.IsNullOrWhiteSpace(coworkerMail))
                    .Select(coworkerMail => new Guest
                    {
                        Mail = coworkerMail
                    })
                    .ToList();

                // Each guest carries only the mail address, and no other fields are filled here.
                invoice.SetCoworkers(coworkers);
            }
            // The invoice is returned without being persisted. SyncState marks it as not yet
            // synchronized.
            return invoice;
        }

        #endregion
    }
}
