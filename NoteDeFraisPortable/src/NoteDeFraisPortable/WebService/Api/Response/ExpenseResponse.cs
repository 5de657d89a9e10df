/*
 * Describes one expense as it leaves the public interface: a flat set of data members, most of
 * them nullable, that the data-contract serializer and Json.NET both write. An instance is filled
 * in one of two ways: through the long constructor, which copies each argument onto a property, or
 * through the empty constructor that Json.NET uses, after which setters fill whatever members the
 * payload carries. No property depends on another and no method computes anything. Amounts, rates,
 * counts and flags therefore reach the client exactly as supplied, and nested responses and lists
 * are held by reference.
 */
using Bratera.Service.Common;
using Newtonsoft.Json;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.WebService.Api.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using PerDiem = NoteDeFraisPortable.Model.PerDiem;

namespace NoteDeFraisPortable.WebService.Api.Response
{
    /// <summary>
    /// Data contract for one expense as returned by the public interface. The namespace is part of
    /// the wire contract, so changing it changes what data-contract clients expect.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ExpenseResponse : IInvoicePublicAPI
    {
        /// <summary>
        /// Non-nullable, so a payload that omits it deserializes to Guid.Empty rather than null.
        /// </summary>
        [DataMember]
        [Description("Unique identifier of the expense.")]
        public Guid Id { get; set; }

        /// <summary>
        /// Shorter identifier carried alongside Id; nothing in this class derives one from the
        /// other.
        /// </summary>
        [DataMember]
        [Description("Auto-generated identifier of the expense.")]
        public string IdShort { get; set; }

        [DataMember]
        [Description("Name of the expense.")]
        public string Name { get; set; }

        /// <summary>
        /// Nullable, so an absent amount stays distinct from a zero amount on the wire.
        /// </summary>
        [DataMember]
        [Description("Value of the expense.")]
        public decimal? Value { get; set; }

        /// <summary>
        /// Copied as given; this class never computes it from Value and ReimbursementRate.
        /// </summary>
        [DataMember]
        [Description("Value to reimburse of the expense.")]
        public decimal? ValueToReimburse { get; set; }

        /// <summary>
        /// Stored without any range check, whatever scale the caller uses.
        /// </summary>
        [DataMember]
        [Description("Reimbursement rate of the expense.")]
        public decimal? ReimbursementRate { get; set; }

        [DataMember]
        [Description("Description of the expense.")]
        public string Description { get; set; }

        /// <summary>
        /// Nullable on the wire. The full constructor never leaves it null, but an object built by
        /// Json.NET through the empty constructor can still carry null here.
        /// </summary>
        [DataMember]
        [Description("Type of the expense : ")]
        public InvoiceUseType? UseType { get; set; }

        /// <summary>
        /// Filled from the last constructor argument, missionOrderDetailsResponse, and left null
        /// when that argument is null.
        /// </summary>
        [DataMember]
        [Description("Mission order details of the expense : ")]
        public MissionOrderResponse MissionOrderDetails { get; set; }

        /// <summary>
        /// Written through the fixed-format ISO converter so clients always get the same date
        /// layout, as in the example in the description.
        /// </summary>
        [DataMember]
        [JsonProperty]
        [JsonConverter(typeof(IsoDateTimeConverterFixedFormat))]
        [Description("Creation date of the expense. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z")]
        public DateTime DateCreation { get; set; }

        /// <summary>
        /// Nullable, unlike DateCreation, so an expense can exist without an invoice date; it goes
        /// through the same fixed-format converter.
        /// </summary>
        [DataMember]
        [JsonProperty]
        [JsonConverter(typeof(IsoDateTimeConverterFixedFormat))]
        [Description("Date of the expense. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z")]
        public DateTime? DateInvoice { get; set; }

        /// <summary>
        /// Kept beside DateInvoice as a separate value; this class never applies it to either date.
        /// </summary>
        [DataMember]
        [Description("Date offset of the expense.")]
        public double? DateUtcOffset { get; set; }

        /// <summary>
        /// Set independently of AttachedFilesCount; the two are never checked against each other
        /// here.
        /// </summary>
        [DataMember]
        [Description("Specifies if the expense has photo.")]
        public bool HasPhoto { get; set; }

        /// <summary>
        /// Free text, not checked against any currency list in this class.
        /// </summary>
        [DataMember]
        [Description("Currency of the expense.")]
        public string Currency { get; set; }

        /// <summary>
        /// Set from valueInCurrency with no conversion in this class, so the caller must supply the
        /// already converted amount.
        /// </summary>
        [DataMember]
        [Description("Value of the expense in company currency.")]
        public decimal? ValueInCurrency { get; set; }

        [DataMember]
        [Description("Value of the expense in owner local currency.")]
        public decimal? ValueInLocalCurrency { get; set; }

        /// <summary>
        /// EmitDefaultValue false drops this member from data-contract output when it is null,
        /// unlike the other amounts, which are written even when null.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        [Description("Value in bank account currency of the expense owner.")]
        public decimal? ValueInBankAccountCurrency { get; set; }

        /// <summary>
        /// Left out of data-contract output when null, matching ValueInBankAccountCurrency.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        [Description("Currency of the owner bank account.")]
        public string BankAccountCurrency { get; set; }

        /// <summary>
        /// The merchant fields are plain strings copied from the constructor in one block, and any
        /// of them may be null.
        /// </summary>
        [DataMember]
        [Description("Merchant Invoice external identifier")]
        public string MerchantInvoiceId { get; set; }

        [DataMember]
        [Description("Merchant country of the expense.")]
        public string MerchantCountry { get; set; }

        [DataMember]
        [Description("Merchant city of the expense.")]
        public string MerchantCity { get; set; }

        [DataMember]
        [Description("Merchant zip code of the expense.")]
        public string MerchantZipCode { get; set; }

        [DataMember]
        [Description("Merchant address of the expense.")]
        public string MerchantAddress { get; set; }

        [DataMember]
        [Description("Merchant name of the expense")]
        public string MerchantName { get; set; }

        [DataMember]
        [Description("Merchant VAT number of the expense.")]
        public string MerchantVatNumber { get; set; }

        /// <summary>
        /// A nullable decimal, so a fractional count such as 12.5 is kept exactly rather than
        /// rounded.
        /// </summary>
        [DataMember]
        [Description("Number of units of the expense.")]
        public decimal? Units { get; set; }

        /// <summary>
        /// Non-nullable, so a payload without it deserializes to the enum's default value.
        /// </summary>
        [DataMember]
        [Description("State of the expense : ")]
        public InvoiceState State { get; set; }

        /// <summary>
        /// Breakdown object held by reference; VATAvgRate beside it is a separate value, not
        /// computed from it here.
        /// </summary>
        [DataMember]
        [Description("VAT of the expense.")]
        public VATResponse VAT { get; set; }

        [DataMember]
        [Description("VAT rate of the expense.")]
        public decimal? VATAvgRate { get; set; }

        /// <summary>
        /// A plain int, so a missing count reads as zero and never as null.
        /// </summary>
        [DataMember]
        [Description("Number of attached files to the expense.")]
        public int AttachedFilesCount { get; set; }

        /// <summary>
        /// Nullable flags keep three states: true, false, and not known.
        /// </summary>
        [DataMember]
        [Description("Specifies if the expense is to reimburse.")]
        public bool? ToReimburse { get; set; }

        [DataMember]
        [Description("Specifies if the expense is billable to client.")]
        public bool? IsBillable { get; set; }

        /// <summary>
        /// Raw custom field values keyed by field id; CustomFieldsDetails carries the same fields
        /// with name, type and external id.
        /// </summary>
        [DataMember(Name = "CustomFields")]
        [Description("Custom fields of the expense.")]
        public Dictionary<Guid, string> CustomFields { get; set; }

        /// <summary>
        /// Set from the extendedCustomFields argument; the constructor does not check that its
        /// entries match the keys of CustomFields.
        /// </summary>
        [DataMember]
        [Description("Custom fields of the expense with their corresponding values.")]
        public List<ExtendedCustomFieldResponse> CustomFieldsDetails { get; set; }

        [DataMember]
        [Description("File type of the expense.")]
        public string FileType { get; set; }

        [DataMember]
        [Description("Default rate of the expense.")]
        public decimal? DefaultRate { get; set; }

        /// <summary>
        /// With no Name on DataMember, the underscored property name is the wire name, so renaming
        /// the property renames the member that clients see.
        /// </summary>
        [DataMember]
        [Description("Unique credit source identifier of the expense.")]
        public Guid? CreditSource_Id { get; set; }

        /// <summary>
        /// Filled from the userId argument.
        /// </summary>
        [DataMember]
        [Description("Unique user identifier of the expense.")]
        public Guid? User_Id { get; set; }

        /// <summary>
        /// Nested responses such as this one are stored as the caller's reference and may be null.
        /// </summary>
        [DataMember]
        [Description("Details of the project of the expense.")]
        public ProjectResponse Project { get; set; }

        /// <summary>
        /// Report, PaymentInstrument, Vehicle and Category have internal setters, so code outside
        /// this assembly sets them only through the full constructor.
        /// </summary>
        [DataMember]
        [Description("Details of the mission of the expense.")]
        public ReportResponse Report { get; internal set; }

        [DataMember]
        [Description("Details of the payment instrument of the expense.")]
        public PaymentInstrumentResponse PaymentInstrument { get; internal set; }

        [DataMember]
        [Description("Details of the vehicule of the expense.")]
        public VehicleResponse Vehicle { get; internal set; }

        /// <summary>
        /// The three transaction totals are copied as given; this class sums nothing.
        /// </summary>
        [DataMember]
        [Description("Transactions sum value of the expense.")]
        public decimal? TransactionsSumValue { get; set; }

        [DataMember]
        [Description("Transactions sum value in currency of the expense.")]
        public decimal? TransactionsSumInCurrency { get; set; }

        [DataMember]
        [Description("Transactions sum value in Local currency of the expense.")]
        public decimal? TransactionsSumInLocalCurrency { get; set; }

        [DataMember]
        [Description("Country of the perdiem.")]
        public string PerdiemCountry { get; set; }

        /// <summary>
        /// Non-nullable, unlike PerDiemType below, so it always carries an enum value, the default
        /// one when nothing was set.
        /// </summary>
        [DataMember]
        [Description("Type of the perdiem calculation period : ")]
        public PerDiem.PerdiemCalculationPeriodType PerdiemCalculationPeriodType { get; set; }

        [DataMember]
        [Description("Type of the perdiem : ")]
        public PerDiem.PerDiemType? PerDiemType { get; set; }

        [DataMember]
        [Description("Details of the category of the expense.")]
        public CategoryResponse Category { get; internal set; }

        [DataMember]
        [Description("Details of the accounting data of the expense.")]
        public AccountingDataResponse AccountingData { get; set; }

        /// <summary>
        /// Lists are stored by reference with no copy, and a null argument stays null rather than
        /// becoming an empty list.
        /// </summary>
        [DataMember]
        [Description("List of broken rules of the expense.")]
        public List<BrokenRuleResponse> BrokenRules { get; set; }

        /// <summary>
        /// A plain bool, so it reads false when not set; it is not derived from Vehicle.
        /// </summary>
        [DataMember]
        [Description("Specifies if the expense is Mileage.")]
        public bool IsMileage { get; set; }

        /// <summary>
        /// An opaque string, passed through without parsing.
        /// </summary>
        [DataMember]
        [Description("Extra date for the category of the expense.")]
        public string CategoryExtraDataStr { get; set; }

        [DataMember]
        [Description("List of guests of the expense.")]
        public List<GuestResponse> Guests { get; set; }

        /// <summary>
        /// Flag enum, so one value can hold several substatuses combined.
        /// </summary>
        [DataMember]
        [Description("Enum flag attribute which is the substatus of the expense : ")]
        public SubStatusEnum? SubStatus { get; set; }
        /// <summary>
        /// Parameterless constructor marked for Json.NET so deserialization fills properties
        /// through setters instead of matching the long constructor's parameters.
        /// </summary>
        [JsonConstructor]
        public ExpenseResponse()
        {
        }

        /// <summary>
        /// Every field is copied as given except the use type. Only a null use type is replaced;
        /// other nulls stay null, and localCountry and localCurrency land on OwnerLocalCountry and
        /// OwnerLocalCurrency.
        /// </summary>
        public ExpenseResponse(Guid id, string idShort, string name, decimal? value, decimal? valueToReimburse, decimal? reimbursementRate, string description, InvoiceUseType? useType, DateTime dateCreation, DateTime? dateInvoice, double? dateUtcOffset, bool hasPhoto, string currency, string localCountry, decimal? valueInCurrency, decimal? valueInLocalCurrency, decimal? valueInBankAccountCurrency, string bankAccountCurrency, string merchantInvoiceId, string merchantCountry, string merchantCity, string merchantZipCode, string merchantAddress, string merchantName, string merchantVatNumber, decimal? units, InvoiceState state, VATResponse vat, decimal? vatAvgRate, int attachedFilesCount, string perdiemCountry, PerDiem.PerdiemCalculationPeriodType perdiemCalculationPeriodType, List<BrokenRuleResponse> brokenRules, bool? toReimburse, bool? isBillable, Dictionary<Guid, string> customFields, decimal? transactionsSumInLocalCurrency, PerDiem.PerDiemType? perDiemType, string fileType, decimal? defaultRate, Guid? creditSource_Id, Guid? userId, PaymentInstrumentResponse paymentInstrument, VehicleResponse vehicle, decimal? transactionsSumValue, decimal? transactionsSumInCurrency, bool isMileage, string categoryExtraDataStr, List<GuestResponse> guests, SubStatusEnum? subStatus, CategoryResponse category, AccountingDataResponse accountingData, ProjectResponse project, ReportResponse mission, string ownerPayId, string ownerPayId2, string ownerPayId3, string ownerPayId4, string ownerPayId5, string ownerPayId6, List<TagResponse> expenseTags, InvoiceSource? expenseSource, string localCurrency, List<ExtendedCustomFieldResponse> extendedCustomFields, MissionOrderResponse missionOrderDetailsResponse)
        {
            // A missing use type is reported as Professional, so UseType is never null when built
            // through this constructor.
            UseType = useType ?? InvoiceUseType.Professional;
            // Each assignment below goes straight to an auto-property with no side effects, so
            // their order carries no meaning and can be rearranged.
            Currency = currency;
            DateCreation = dateCreation;
            DateInvoice = dateInvoice;
            DateUtcOffset = dateUtcOffset;
            Description = description;
            Id = id;
            IdShort = idShort;
            HasPhoto = hasPhoto;
            MerchantAddress = merchantAddress;
            MerchantCity = merchantCity;
            MerchantCountry = merchantCountry;
            MerchantInvoiceId = merchantInvoiceId;
            MerchantName = merchantName;
            MerchantVatNumber = merchantVatNumber;
            MerchantZipCode = merchantZipCode;
            Name = name;
            Units = units;
            Value = value;
            OwnerLocalCountry = localCountry;
            ValueInCurrency = valueInCurrency;
            ValueInLocalCurrency = valueInLocalCurrency;
            ValueInBankAccountCurrency = valueInBankAccountCurrency;
            BankAccountCurrency = bankAccountCurrency;
            ValueToReimburse = valueToReimburse;
            ReimbursementRate = reimbursementRate;
            State = state;
            VAT = vat;
            VATAvgRate = vatAvgRate;
            FileType = fileType;
            AttachedFilesCount = attachedFilesCount;
            // The caller's dictionary is stored, not copied, so later changes made to it show up
            // in this response.
            CustomFields = customFields;
            IsBillable = isBillable;
            ToReimburse = toReimburse;
            CreditSource_Id = creditSource_Id;
            DefaultRate = defaultRate;
            User_Id = userId;
            PaymentInstrument = paymentInstrument;
            Vehicle = vehicle;
            TransactionsSumValue = transactionsSumValue;
            TransactionsSumInCurrency = transactionsSumInCurrency;
            TransactionsSumInLocalCurrency = transactionsSumInLocalCurrency;
            PerdiemCountry = perdiemCountry;
            PerdiemCalculationPeriodType = perdiemCalculationPeriodType;
            PerDiemType = perDiemType;
            BrokenRules = brokenRules;
            IsMileage = isMileage;
            CategoryExtraDataStr = categoryExtraDataStr;
            Guests = guests;
            SubStatus = subStatus;
            Category = category;
            AccountingData = accountingData;
            Project = project;
            // The mission parameter fills Report, the property described as the mission details.
            Report = mission;
            // Each ownerPayIdN argument lands on OwnerPayIdN. Going by the descriptions, the first
            // analytical axis therefore arrives as ownerPayId2 and the fifth as ownerPayId6.
            OwnerPayId = ownerPayId;
            OwnerPayId2 = ownerPayId2;
            OwnerPayId3 = ownerPayId3;
            OwnerPayId4 = ownerPayId4;
            OwnerPayId5 = ownerPayId5;
            OwnerPayId6 = ownerPayId6;
            ExpenseTags = expenseTags;
            // A null source stays null; unlike UseType, no default is substituted.
            ExpenseSource = expenseSource;
            OwnerLocalCurrency = localCurrency;
            CustomFieldsDetails = extendedCustomFields;
            // After this line every property of the class has been assigned once. A new property
            // needs both a parameter and an assignment here, or objects built this way leave it at
            // its default.
            MissionOrderDetails = missionOrderDetailsResponse;
        }

        /// <summary>
        /// Declared after the constructor but still a data member. Without Order values the
        /// data-contract serializer writes members alphabetically, so its place in the source does
        /// not change that output.
        /// </summary>
        [DataMember]
        [Description("Local country code of the owner of the expense: FR, ES, DE, GB...")]
        public string OwnerLocalCountry { get; set; }

        /// <summary>
        /// Filled from ownerPayId; per its description it holds the serial, not one of the
        /// analytical axes.
        /// </summary>
        [DataMember]
        [Description("Serial of the owner of the expense.")]
        public string OwnerPayId { get; set; }

        [DataMember]
        [Description("First analytical axis of the owner of the expense.")]
        public string OwnerPayId2 { get; set; }

        [DataMember]
        [Description("Second analytical axis of the owner of the expense.")]
        public string OwnerPayId3 { get; set; }

        [DataMember]
        [Description("Third analytical axis of the owner of the expense.")]
        public string OwnerPayId4 { get; set; }

        [DataMember]
        [Description("Fourth analytical axis of the owner of the expense.")]
        public string OwnerPayId5 { get; set; }

        [DataMember]
        [Description("Fifth analytical axis of the owner of the expense.")]
        public string OwnerPayId6 { get; set; }

        [DataMember]
        [Description("List of tag of the expense.")]
        public List<TagResponse> ExpenseTags { get; set; }

        [DataMember]
        [Description("Source of the expense : ")]
        public InvoiceSource? ExpenseSource { get; set; }

        /// <summary>
        /// Set from the localCurrency argument. The description gives three-letter codes as
        /// examples, but nothing here checks the format.
        /// </summary>
        [DataMember]
        [Description("Local currency of the owner of the expense: EUR, TND, GBP...")]
        public string OwnerLocalCurrency { get; set; }
    }
}
