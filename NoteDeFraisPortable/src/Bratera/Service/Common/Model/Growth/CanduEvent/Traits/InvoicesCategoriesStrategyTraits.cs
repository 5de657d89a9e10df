/*
 * Payment recommender traits for the invoice-based strategy, adding a show flag and an invoice
 * count to the inherited company id.
 */
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Bratera.Service.Common.Model.Growth.CanduEvent.Traits
{
    public class InvoicesCategoriesStrategyTraits : PaymentRecommenderTraits
    {
        [DataMember]
        [JsonProperty(PropertyName = "shouldShowPaymentRecommender")]
        public bool ShouldShowPaymentRecommender;

        [DataMember]
        [JsonProperty(PropertyName = "invoiceCount")]
        public int InvoiceCount;
    }
}
