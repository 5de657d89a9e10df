/*
 * Base traits for payment recommender events, carrying only the company id as a string; the
 * strategy-specific trait classes derive from it.
 */
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Bratera.Service.Common.Model.Growth.CanduEvent.Traits
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class PaymentRecommenderTraits
    {
        [DataMember]
        [JsonProperty(PropertyName = "companyId")]
        public string CompanyId;

        public PaymentRecommenderTraits() { }
    }
}
