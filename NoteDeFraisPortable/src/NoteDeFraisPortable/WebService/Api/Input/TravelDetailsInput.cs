using System;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Helpers;
using System.ComponentModel;
using System.Globalization;

namespace NoteDeFraisPortable.WebService.Api.Input
{
    /// <summary>
    /// Travel booking details attached to an expense; dates are serialised as text and read back
    /// through the DateTime properties.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class TravelDetailsInput
    {
        /// <summary>
        /// Every argument is optional; each date passed in is stored as text and a null date leaves
        /// its text null.
        /// </summary>
        public TravelDetailsInput(DateTime? startDate = null, double? startDateOffset = null, DateTime? endDate = null, double? endDateOffset = null,
            string travelStartCity = null, string travelStartCountryCode = null, string travelEndCity = null, string travelEndCountryCode = null, DateTime? approvalDate = null,
            string externalInvoiceNumber = null, string travelClass = null, TravelPolicyDetailsInput travelPolicyDetails = null, string invoiceType = null, string netAmount = null, string airportTaxAmount = null,
            string netTravelAgencyFeesAmount = null, string farebasis = null, string routing = null, string originalTicketNumber = null, decimal? vatValue = null)
        {
            // The sortable format drops the fraction and any zone, e.g. 2018-06-04T08:30:15 for
            // both local and UTC values, so the kind is lost and the offset is sent in
            // StartDateOffset instead.
            StartDateStr = startDate?.ToString("s", CultureInfo.InvariantCulture);
            StartDateOffset = startDateOffset;
            StartCity = travelStartCity;
            StartCountryCode = travelStartCountryCode;
            // End date uses the same sortable format, with its offset carried in EndDateOffset.
            EndDateStr = endDate?.ToString("s", CultureInfo.InvariantCulture);
            EndDateOffset = endDateOffset;
            EndCity = travelEndCity;
            EndCountryCode = travelEndCountryCode;
            // Approval date uses the same sortable format and has no separate offset field.
            ApprovalDateStr = approvalDate?.ToString("s", CultureInfo.InvariantCulture);
            // The invoice number parameter is stored as ExternalExpenseNumber, and invoiceType
            // below as ExpenseType.
            ExternalExpenseNumber = externalInvoiceNumber;
            OriginalTicketNumber = originalTicketNumber;
            TravelClass = travelClass;
            TravelPolicyDetails = travelPolicyDetails;
            ExpenseType = invoiceType;
            NetAmount = netAmount;
            AirportTaxAmount = airportTaxAmount;
            NetTravelAgencyFeesAmount = netTravelAgencyFeesAmount;
            Farebasis = farebasis;
            Routing = routing;
            // VAT is a decimal, while the net, tax and fee amounts above are kept as text exactly
            // as given.
            VATValue = vatValue;
        }

        /// <summary>
        /// Serialised text behind StartDate, sent on the wire under the name StartDate.
        /// </summary>
        [DataMember(Name = "StartDate", IsRequired = false)]
        public string StartDateStr { get; set; }

        /// <summary>
        /// The start date of the travel. It respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z.
        /// </summary>
        [Description("The start date of the travel. It respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z.")]
        public DateTime? StartDate => SerializationHelpers.ParseStringToDateTime(StartDateStr);

        /// <summary>
        /// The offset of the start date of the travel.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("The offset of the start date of the travel.")]
        public double? StartDateOffset { get; set; }

        /// <summary>
        /// The departure city of the travel.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("The departure city of the travel.")]
        public string StartCity { get; set; }

        /// <summary>
        /// The country code the departure city.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("The country code the departure city.")]
        public string StartCountryCode { get; set; }

        /// <summary>
        /// Serialised text behind EndDate, sent on the wire under the name EndDate.
        /// </summary>
        [DataMember(Name = "EndDate", IsRequired = false)]
        public string EndDateStr { get; set; }

        /// <summary>
        /// The end date of the travel. It respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z.
        /// </summary>
        [Description("The end date of the travel. It respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z.")]
        public DateTime? EndDate => SerializationHelpers.ParseStringToDateTime(EndDateStr);

        /// <summary>
        /// The offset of the end date of the travel.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("The offset of the end date of the travel.")]
        public double? EndDateOffset { get; set; }

        /// <summary>
        /// The arrival city of the travel.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("The arrival city of the travel.")]
        public string EndCity { get; set; }
        
        /// <summary>
        /// The country code of the arrival city.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("The country code of the arrival city.")]
        public string EndCountryCode { get; set; }

        /// <summary>
        /// Serialised text behind ApprovalDate, sent on the wire under the name ApprovalDate.
        /// </summary>
        [DataMember(Name = "ApprovalDate", IsRequired = false)]
        public string ApprovalDateStr { get; set; }

        /// <summary>
        /// The approval date of the travel. It respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z.
        /// </summary>
        [Description("The approval date of the travel. It respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z.")]
        public DateTime? ApprovalDate => SerializationHelpers.ParseStringToDateTime(ApprovalDateStr);

        /// <summary>
        /// The external number of the expense.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("The external number of the expense.")]
        public string ExternalExpenseNumber { get; set; }

        /// <summary>
        /// The original ticket number of the travel.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("The original ticket number of the travel.")]
        public string OriginalTicketNumber { get; set; }

        /// <summary>
        /// The class of the travel.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("The class of the travel.")]
        public string TravelClass { get; set; }

        /// <summary>
        /// The policy details of the travel.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("The policy details of the travel.")]
        public TravelPolicyDetailsInput TravelPolicyDetails { get; set; }

        /// <summary>
        /// The type of the expense.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("The type of the expense.")]
        public string ExpenseType { get; set; }

        /// <summary>
        /// The value amount of the travel without VAT.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("The value amount of the travel without VAT.")]
        public string NetAmount { get; set; }

        /// <summary>
        /// The airport tax amount of the travel.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("The airport tax amount of the travel.")]
        public string AirportTaxAmount { get; set; }

        /// <summary>
        /// The travel agency value amount of the travel without VAT.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("The travel agency value amount of the travel without VAT.")]
        public string NetTravelAgencyFeesAmount { get; set; }

        /// <summary>
        /// The type of fare used on an airline ticket.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("The type of fare used on an airline ticket.")]
        public string Farebasis { get; set; }

        /// <summary>
        ///  The flat routes of the travel.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("The flat routes of the travel.")]
        public string Routing { get; set; }

        /// <summary>
        /// The total VAT amounts of the travel.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("The total VAT amounts of the travel.")]
        public decimal? VATValue { get; set; }
    }
}
