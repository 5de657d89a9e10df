using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.WebService.Api.Enums;
using NoteDeFraisPortable.WebService.Api.Interfaces;

namespace NoteDeFraisPortable.WebService.Api.Response
{
    /// <summary>
    /// Usage result.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    // ReSharper disable once InconsistentNaming
    public class UsageResult : IUsageResult
    {
        /// <summary>
        /// Json explicit constructor.
        /// </summary>
        [JsonConstructor]
        public UsageResult()
        { }

        ///<summary>  
        /// UsageResult initialization method.  
        /// <param name="clientCode">External Identifier of the client.</param> 
        /// <param name="startDate">Start Date of the Usage Period.</param>
        /// <param name="endDate">End Date of the Usage Period.</param>
        /// <param name="billingType">Active, License...</param>
        /// <param name="billedLicensesCount">Number of licenses/active users to bill for the company.</param>
        /// <param name="billingTransaction">Increase/decrease.</param>
        /// <param name="updatedActiveUsersOrLicensesCount">Number of adjusted licenses/active users.</param>
        /// <param name="description">Additional Information.</param>
        ///</summary> 
        public UsageResult(string clientCode, DateTime? startDate, DateTime? endDate, OfferType? billingType,
            int? billedLicensesCount, BillingTransactionEnum? billingTransaction,
            int? updatedActiveUsersOrLicensesCount, string description)
        {
            // Each ?? either unwraps the nullable or throws, so an object built this way has every
            // member set. The checks run in parameter order, so when several arguments are null,
            // the exception names the first one in that order.
            ClientCode = clientCode ?? throw new ArgumentNullException(nameof(clientCode));
            // The two dates are not compared, so an end date before the start date is accepted.
            StartDate = startDate ?? throw new ArgumentNullException(nameof(startDate));
            EndDate = endDate ?? throw new ArgumentNullException(nameof(endDate));
            BillingType = billingType ?? throw new ArgumentNullException(nameof(billingType));
            // Only null is rejected; zero or negative counts are accepted, as are an empty
            // clientCode or description.
            BilledLicensesCount = billedLicensesCount ?? throw new ArgumentNullException(nameof(billedLicensesCount));
            BillingTransaction = billingTransaction ?? throw new ArgumentNullException(nameof(billingTransaction));
            UpdatedActiveUsersOrLicensesCount = updatedActiveUsersOrLicensesCount ?? throw new ArgumentNullException(nameof(updatedActiveUsersOrLicensesCount));
            Description = description ?? throw new ArgumentNullException(nameof(description));
        }

        /// <summary>
        /// This constructor does no null checks: clientCode and description are stored as given,
        /// even if null. Every billing figure is left null, so it suits a result that carries only
        /// the client and a message.
        /// </summary>
        public UsageResult(string clientCode, string description)
        {
            this.ClientCode = clientCode;
            // The default values of these nullable types are null, so each of these lines leaves
            // the member without a value.
            this.StartDate = default(DateTime?);
            this.EndDate = default(DateTime?);
            this.BillingType = default(OfferType?);
            this.BilledLicensesCount = default(int?);
            this.BillingTransaction = default(BillingTransactionEnum?);
            this.UpdatedActiveUsersOrLicensesCount = default(int?);
            this.Description = description;
        }

        /// <summary>
        /// External Identifier of the client.
        /// </summary>
        [DataMember(IsRequired = true), Description("External Id of the client.")]
        public string ClientCode { get; set; }

        /// <summary>
        /// Start Date of the Usage Period. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z
        /// </summary>
        [DataMember(IsRequired = true), JsonProperty, JsonConverter(typeof(IsoDateTimeConverterFixedFormat)),
         Description("Start Date of the Usage Period. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z")]
        public DateTime? StartDate { get; set; }

        /// <summary>
        /// End Date of the Usage Period. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z
        /// </summary>
        [DataMember(IsRequired = true), JsonProperty, JsonConverter(typeof(IsoDateTimeConverterFixedFormat)),
         Description("End Date of the Usage Period. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z")]
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// Billing Type (Active or License).
        /// </summary>
        [DataMember(IsRequired = true), Description("Billing Type (Active or License).")]
        public OfferType? BillingType { get; set; }

        /// <summary>
        /// Number of licenses/active users to bill for the company.
        /// </summary>
        [DataMember(IsRequired = true), Description("Number of licenses/active users to bill for the company.")]
        public int? BilledLicensesCount { get; set; }

        /// <summary>
        /// Billing Direction.
        /// </summary>
        [DataMember(IsRequired = true), Description("Billing Direction.")]
        public BillingTransactionEnum? BillingTransaction { get; set; }

        /// <summary>
        /// Number of adjusted licenses/active users.
        /// </summary>
        [DataMember(IsRequired = true), Description("Number of adjusted licenses/active users.")]
        public int? UpdatedActiveUsersOrLicensesCount { get; set; }

        /// <summary>
        /// Additional information linked to the billing element.
        /// </summary>
        [DataMember(IsRequired = true), Description("Additional information linked to the billing element.")]
        public string Description { get; set; }
    }
}
