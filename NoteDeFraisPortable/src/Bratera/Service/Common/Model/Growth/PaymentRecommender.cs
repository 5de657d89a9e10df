/*
 * Per-company state for the payment recommender: whether to show it, the invoices, submitted
 * invoices and missions seen as id strings, and the spend of each user. There is no parameterless
 * constructor, and the deserialization hook replaces any null collection with an empty one.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Bratera.Service.Common.Model.Growth
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class PaymentRecommender
    {
        /// <summary>
        /// Serialized under the name id, so the company id is also the record's id.
        /// </summary>
        [DataMember]
        [JsonProperty(PropertyName = "id")]
        public Guid CompanyId { get; set; }

        [DataMember]
        [JsonProperty(PropertyName = "shouldShowPaymentRecommender")]
        public bool ShouldShowPaymentRecommender { get; set; }

        [DataMember]
        [JsonProperty(PropertyName = "invoices")]
        public List<string> Invoices { get; set; } = new List<string>();

        /// <summary>
        /// A set, so a repeated invoice id is stored only once, unlike in Invoices.
        /// </summary>
        [DataMember]
        [JsonProperty(PropertyName = "submittedInvoices")]
        public HashSet<string> SubmittedInvoices { get; set; } = new HashSet<string>();

        [DataMember]
        [JsonProperty(PropertyName = "missions")]
        public HashSet<string> Missions { get; set; } = new HashSet<string>();

        [DataMember]
        [JsonProperty(PropertyName = "usersSpend")]
        public IEnumerable<UserSpend> UsersSpend { get; set; } = new List<UserSpend>();


        public PaymentRecommender(Guid companyId)
        {
            CompanyId = companyId;
            ShouldShowPaymentRecommender = true;
            Invoices = new List<string>();
            SubmittedInvoices = new HashSet<string>();
            Missions = new HashSet<string>();
            UsersSpend = new List<UserSpend>();
        }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            Invoices = Invoices ?? new List<string>();
            SubmittedInvoices = SubmittedInvoices ?? new HashSet<string>();
            Missions = Missions ?? new HashSet<string>();
            UsersSpend = UsersSpend ?? new List<UserSpend>();
        }

        /// <summary>
        /// Invoices is a list, so adding the same id twice keeps both entries. Each call turns the
        /// show flag back on, even if it was cleared.
        /// </summary>
        public void AddInvoice(Guid invoiceId)
        {
            Invoices.Add(invoiceId.ToString());
            ShouldShowPaymentRecommender = true;
        }
    }
}
