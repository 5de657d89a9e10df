using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.WebService.Api.Interfaces;

namespace NoteDeFraisPortable.WebService.Api.Input
{
    /// <summary>
    /// Configuration example:
    /// <code>{
    ///    "TravelInputs":[
    ///       {
    ///          "UserMail": "sampleUser@demo.e1", //Required. The mail of the user
    ///          "ProjectExternalId": "sampleProject",
    ///          "CountryCode": "FR",
    ///          "Currency": "EUR",
    ///          "Name": "Furniture payment",
    ///          "TravelExpenseCategory": "Lodging", //Required. An enum attribute which is the type of the expense category
    ///          "DateBooking": "2017-08-08T00:00:00",
    ///          "Value": 12.47,
    ///          "Vat": { //The Vat input values of the travel expense
    ///             "vatRate": 20.0, 
    ///             "VatValue": 2.99
    ///          },
    ///          "ToReimburse": true, //Transaction status TO_REIMBURSE
    ///          "PaymentInstrumentId": "2134cd7c-1240-445f-968d-c73d9af9f4b8", // The payment instrument unique identifier of the expense
    ///          "MissionOrderId":"bb1cb34e-4b95-4edb-9d07-a7c77e558a54", // The mission order unique identifier of the expense
    ///          "ExternalId": "769823ECI2347982", // Required. External identifier of the expense
    ///          "ReportName": "CL3_sample_report", // The report name containing the expense
    ///          "Description": "Furniture payment",
    ///          "Units": 23.5,
    ///          "Merchant": {
    ///              "Name": "sample merchant",
    ///              "Id": "4e1de5b7-193e-4ab2-b2ab-35aa614301da",
    ///              "MCCCode": "004563"
    ///          },
    ///          "TravelDetails": Lodging details
    ///          {
    ///            "ArrivalDate": "2014-01-29T00:00:00Z",
    ///            "ArrivalEstablishment": "Hotel Sophie de La Trémouïlle",
    ///            "ArrivalCity": "Paris",
    ///            "ArrivalCountryCode": "FR",
    ///            "DepartureDate": "2014-01-30T00:00:00Z",
    ///            "DepartureEstablishment": "Hotel Sophie de La Trémouïlle",
    ///            "DepartureCity": "Paris",
    ///            "DepartureCountryCode": "FR"
    ///          }         
    ///          "TravelExpenseImage": "iVBORw0KGgoAAAANSUhEUgAAAGYAAABmCAYAAADh...",
    ///       }
    ///    ]
    /// }</code>
    /// </summary>
    /// <seealso cref="ITravelExpenseInput" />
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/VelmemexTechData")]
    public class AddTravelExpenseInput : ITravelExpenseInput
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AddTravelExpenseInput"/> class.
        /// </summary>
        /// <param name="userMail">The mail of the user.</param>
        /// <param name="projectExternalId">The external identifier of the project.</param>
        /// <param name="name">The name of the expense.</param>
        /// <param name="value">The amount value of the expense.</param>
        /// <param name="countryCode">The country code of the expense.</param>
        /// <param name="currency">The currency of the expense.</param>
        /// <param name="travelExpenseCategory">The travel expense category.</param>
        /// <param name="vat">The value added tax.</param>
        /// <param name="dateBooking">The date booking.</param>
        /// <param name="toReimburse">if set to <c>true</c> [to reimburse].</param>
        /// <param name="isBillable">if set to <c>true</c> [is billable].</param>
        /// <param name="paymentInstrumentId">The payment instrument identifier.</param>
        /// <param name="missionOrderId">The mission order identifier.</param>
        /// <param name="reportName">Name of the report.</param>
        /// <param name="externalId">The external identifier of the expense</param>
        /// <param name="units">The units of the expense</param>
        /// <param name="travelDetails">The input for travel details</param>
        /// <param name="description">The description for expense</param>
        /// <param name="merchantInput">The merchant for expense</param>
        /// <param name="travelExpenseImage">The file of the travel expense image encrypted to base64 string.</param>
        public AddTravelExpenseInput(string userMail, string projectExternalId, string name, decimal value, string countryCode, string currency, TravelCategoryType travelExpenseCategory, VatInput vat, DateTime dateBooking, bool toReimburse, bool isBillable, Guid? paymentInstrumentId, Guid? missionOrderId, string reportName, string externalId, decimal? units, TravelDetailsInput travelDetails, string description, MerchantInput merchantInput, string travelExpenseImage)
        {
            // Every argument is copied unchanged, with no null or format checks. Mandatory fields
            // are enforced only through the DataMember IsRequired flags during deserialization.
            UserMail = userMail;
            ProjectExternalId = projectExternalId;
            Name = name;
            Value = value;
            CountryCode = countryCode;
            Currency = currency;
            // TravelExpenseCategory is mandatory. A value type enum still defaults to its first
            // member if a binder skips it.
            TravelExpenseCategory = travelExpenseCategory;
            Vat = vat;
            // The round-trip format gives the ISO 8601 form the description advertises, with
            // milliseconds and time zone. DateBooking reparses this text through the helper.
            DateBookingStr = dateBooking.ToString("o", CultureInfo.InvariantCulture);
            // The constructor always fills ToReimburse and IsBillable. The null defaults in the
            // descriptions (True and False) apply only to payloads deserialized without these
            // fields.
            ToReimburse = toReimburse;
            IsBillable = isBillable;
            PaymentInstrumentId = paymentInstrumentId;
            MissionOrderId = missionOrderId;
            ReportName = reportName;
            ExternalId = externalId;
            // The units argument feeds NumberOfSpentNights, which the API exposes under that name,
            // not as Units.
            NumberOfSpentNights = units;
            TravelDetails = travelDetails;
            Description = description;
            // MerchantInput keeps its property name on the wire, since no DataMember Name
            // overrides it.
            MerchantInput = merchantInput;
            // The image is expected as a base64 string and is stored as is. It is neither decoded
            // nor size-checked here.
            TravelExpenseImage = travelExpenseImage;
        }

        /// <summary>
        /// Gets or sets the mail of the user reimbursing the travel expense. Mandatory.
        /// </summary>
        /// <value>
        /// The mail of the user.
        /// </value>
        [DataMember(IsRequired = true), Description("The mail of the user.")]
        public string UserMail { get; set; }

        /// <summary>
        /// Gets or sets the name of the travel expense. Mandatory.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        [DataMember(IsRequired = true), Description("The name of the expense.")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the amount of the travel expense. Mandatory.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        [DataMember(IsRequired = true), Description("The amount value of the expense.")]
        public decimal Value { get; set; }

        /// <summary>
        /// Gets or sets the type of the expense category. Mandatory.
        /// </summary>
        /// <value>
        /// The type of the travel expense category.
        /// </value>
        [DataMember(IsRequired = true), Description("An enum attribute which is the type of the expense category.")]
        public TravelCategoryType TravelExpenseCategory { get; set; }

        /// <summary>
        /// Gets or sets the external identifier of the travel expense. Mandatory.
        /// </summary>
        /// <value>
        /// The external identifier.
        /// </value>
        [DataMember(IsRequired = true), Description("External identifier of the expense.")]
        public string ExternalId { get; set; }

        /// <summary>
        /// Gets or sets the name of the report containing the travel expense. Optional.
        /// </summary>
        /// <value>
        /// The name of the report.
        /// </value>
        [DataMember(IsRequired = false), Description("The report name containing the expense. If null, the default value will be 'travel agency - user full name'.")]
        public string ReportName { get; set; }

        /// <summary>
        /// Gets or sets the payment instrument unique identifier. Optional.
        /// </summary>
        /// <value>
        /// The payment instrument identifier.
        /// </value>
        [DataMember(IsRequired = false), Description("The payment instrument unique identifier of the expense.")]
        public Guid? PaymentInstrumentId { get; set; }

        /// <summary>
        /// Gets or sets the identifier of the mission order which the travel expense is linked to. Optional.
        /// </summary>
        /// <value>The unique identifier of the mission order to link with the travel expense.</value>
        [DataMember(IsRequired = false), Description("The mission order unique identifier of the expense, if specified, the expense will be linked with the mission order automatically.")]
        public Guid? MissionOrderId { get; set; }

        /// <summary>
        /// Gets or sets the date booking of the travel expense. Optional.
        /// </summary>
        /// <value>
        /// The date booking.
        /// </value>
        [DataMember(IsRequired = false, Name = nameof(DateBooking))]
        public string DateBookingStr { get; set; }

        /// <summary>
        /// Gets or sets the date booking of the travel expense. Optional.
        /// </summary>
        /// <value>
        /// The date booking.
        /// </value>
        [Description("The date of the expense booking. It respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z. If Null, the default value is the date of today.")]
        public DateTime? DateBooking => SerializationHelpers.ParseStringToDateTime(DateBookingStr);

        /// <summary>
        /// Gets or sets the code of the travel expense country. Optional.
        /// </summary>
        /// <value>
        /// The country code.
        /// </value>
        [DataMember(IsRequired = false), Description("The country code of the expense: FR, ES, DE, GB... If Null, the default value is the country code of the user.")]
        public string CountryCode { get; set; }

        /// <summary>
        /// Gets or sets the currency of the travel expense. Optional.
        /// </summary>
        /// <value>
        /// The currency.
        /// </value>
        [DataMember(IsRequired = false), Description("The currency of the expense: EUR, USD... It respects the standard ISO 4217 code. If Null, the default value is the currency of the user.")]
        public string Currency { get; set; }

        /// <summary>
        /// Gets or sets the value added tax of the travel expense if the currency use vat. Optional.
        /// </summary>
        /// <value>
        /// The VAT.
        /// </value>
        [DataMember(IsRequired = false), Description("The Vat input values of the expense.")]
        public VatInput Vat { get; set; }

        /// <summary>
        /// Gets or sets the project external identifier of the travel expense. Optional.
        /// </summary>
        /// <value>
        /// The project external identifier.
        /// </value>
        [DataMember(IsRequired = false), Description("The external identifier of the project.")]
        public string ProjectExternalId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [to reimburse]. Optional.
        /// </summary>
        /// <value>
        /// <c>true</c> if [to reimburse]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(IsRequired = false), Description("Specifies whether the expense is reimbursable or not. If Null, the default value is True.")]
        public bool? ToReimburse { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [is billable] to the client. Optional.
        /// </summary>
        /// <value>
        /// <c>true</c> if [is billable]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(IsRequired = false), Description("Specifies whether the expense is billable to the client or not. If Null, the default value is False.")]
        public bool? IsBillable { get; set; }

        /// <summary>
        /// Gets or sets the number of spent nights. Optional.
        /// Needed by taxes (e.g: Lodging).
        /// </summary>
        /// <value>
        /// The number of spent nights.
        /// </value>
        [DataMember(IsRequired = false), Description("The number of nights for LODGING category.")]
        public decimal? NumberOfSpentNights { get; set; }

        /// <summary>
        /// Gets or sets the travel expense details. Optional
        /// Needed by taxes (e.g: Lodging).
        /// </summary>
        /// <value>
        /// The expense details.
        /// </value>
        [DataMember(IsRequired = false), Description("Detailed information about the travel.")]
        public TravelDetailsInput TravelDetails { get; set; }

        /// <summary>
        /// Gets or sets the description on the travel expense. Optional.
        /// Needed by taxes (e.g: Lodging).
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        [DataMember(IsRequired = false), Description("The description on the expense.")]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the merchant input of the travel expense. Optional
        /// </summary>
        [DataMember(IsRequired = false), Description("The merchant information of the expense.")]
        public MerchantInput MerchantInput { get; set; }

        /// <summary>
        /// Gets or sets the travel expense image file encrypted to base64 string. Optional.
        /// </summary>
        /// <value>
        /// The travel expense image.
        /// </value>
        [DataMember(IsRequired = false), Description("The travel expense image file encrypted to base64 string.")]
        public string TravelExpenseImage { get; set; }
    }
}
