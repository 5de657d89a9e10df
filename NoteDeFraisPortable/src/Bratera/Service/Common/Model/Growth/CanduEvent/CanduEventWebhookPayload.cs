/*
 * Generic webhook body that pairs an event type and a user id with a traits object of any type T.
 * These are serialized under the JSON names type, userId and traits.
 */
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Bratera.Service.Common.Model.Growth.CanduEvent
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class CanduEventWebhookPayload<T>
    {
        [DataMember]
        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }

        [DataMember]
        [JsonProperty(PropertyName = "userId")]
        public string UserId { get; set; }

        [DataMember]
        [JsonProperty(PropertyName = "traits")]
        public T Traits { get; set; }

        /// <summary>
        /// The parameter order is userId, traits, type, which differs from the property order.
        /// </summary>
        public CanduEventWebhookPayload(string userId, T traits, string type)
        {
            Type = type;
            UserId = userId;
            Traits = traits;
        }
    }
}
