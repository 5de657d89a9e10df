/*
 * Describes travel expense details on top of TravelDetailsInput. The constructor takes typed
 * values, passes null for every base argument, and then assigns the properties itself. Dates are
 * stored as invariant sortable strings, with offsets kept in separate fields. The added ticket,
 * invoice, agency and booking members are omitted from serialized output when they hold default
 * values. GetIsInPolicy reads its answer from the travel policy details.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.WebService.Api.Input;


namespace Bratera.Service.Common
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class TravelDetails : TravelDetailsInput
    {
        /// <summary>
        /// All parameters are optional, and detailsType defaults to Travel but can be overridden.
        /// The base receives twenty nulls, so every value comes from the assignments below.
        /// </summary>
        public TravelDetails(
        DateTime? startDate = null,
        double? startDateOffset = null,
        DateTime? endDate = null,
        double? endDateOffset = null,
        string startCity = null,
        string startCountryCode = null,
        string endCity = null,
        string endCountryCode = null,
        DateTime? approvalDate = null,
        string externalInvoiceNumber = null,
        string travelClass = null,
        TravelPolicyDetailsInput travelPolicyDetails = null,
        string invoiceType = null,
        string invoiceNumber = null,
        string netAmount = null,
        string airportTaxAmount = null,
        string netTravelAgencyFeesAmount = null,
        string farebasis = null,
        string transactionName = null,
        string routing = null,
        string originalTicketNumber = null,
        string ticketNumber = null,
        decimal? vatValue = null,
        string bookingType = null,
        DetailsType detailsType = DetailsType.Travel) : base(null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null)
        {
            // The "s" format gives yyyy-MM-ddTHH:mm:ss with no zone, and a null date stays null
            // through the ?. operator.
            StartDateStr = startDate?.ToString("s", CultureInfo.InvariantCulture);
            StartDateOffset = startDateOffset;
            StartCity = startCity;
            StartCountryCode = startCountryCode;
            EndDateStr = endDate?.ToString("s", CultureInfo.InvariantCulture);
            EndDateOffset = endDateOffset;
            EndCity = endCity;
            EndCountryCode = endCountryCode;
            ApprovalDateStr = approvalDate?.ToString("s", CultureInfo.InvariantCulture);
            // Parameter names differ from targets here: externalInvoiceNumber fills
            // ExternalExpenseNumber and invoiceType fills ExpenseType.
            ExternalExpenseNumber = externalInvoiceNumber;
            OriginalTicketNumber = originalTicketNumber;
            TicketNumber = ticketNumber;
            TravelClass = travelClass;
            TravelPolicyDetails = travelPolicyDetails;
            ExpenseType = invoiceType;
            InvoiceNumber = invoiceNumber;
            NetAmount = netAmount;
            AirportTaxAmount = airportTaxAmount;
            NetTravelAgencyFeesAmount = netTravelAgencyFeesAmount;
            Farebasis = farebasis;
            TransactionName = transactionName;
            Routing = routing;
            VATValue = vatValue;
            BookingType = bookingType;
            DetailsType = detailsType;
        }

        /// <summary>
        /// Sets only DetailsType to Travel and leaves every other value to the null base arguments
        /// and member defaults.
        /// </summary>
        public TravelDetails() : base(null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null)
        {
            DetailsType = DetailsType.Travel;
        }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string TicketNumber { get; set; }

        /// <summary>
        /// Neither constructor sets InvoiceClass, and it lacks EmitDefaultValue = false, so it is
        /// serialized even when null.
        /// </summary>
        [DataMember]
        public string InvoiceClass { get; set; }

        /// <summary>
        /// Neither constructor sets TravelAgency or AgencyInvoiceNumber, so they are filled only by
        /// assignment.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public Agency TravelAgency { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string AgencyInvoiceNumber { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string InvoiceNumber { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string TransactionName { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string BookingType { get; set; }

        /// <summary>
        /// With EmitDefaultValue = false, whichever DetailsType member has value 0 is left out of
        /// the serialized output.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public DetailsType DetailsType { get; set; }

        /// <summary>
        /// Requires TravelPolicyDetails to be non-null. It is set only when travelPolicyDetails is
        /// passed or the property is assigned later.
        /// </summary>
        public bool GetIsInPolicy()
        {
            return TravelPolicyDetails.IsInPolicy;
        }
    }
}
