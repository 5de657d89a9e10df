/*
 * Trigger definition for the payment recommender: a type name and the merchant names it applies
 * to.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Bratera.Service.Common.Model.Growth
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class PaymentRecommenderTrigger
    {
        [DataMember]
        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }

        [DataMember]
        [JsonProperty(PropertyName = "merchants")]
        public List<string> Merchants { get; set; } = new List<string>();

        public PaymentRecommenderTrigger() { }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            // Keeps Merchants non-null whenever deserialization leaves it null.
            Merchants = Merchants ?? new List<string>();
        }
    }
}
