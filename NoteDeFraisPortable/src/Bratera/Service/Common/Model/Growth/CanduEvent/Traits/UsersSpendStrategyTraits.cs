/*
 * Payment recommender traits for the user spend strategy, adding the count of high spenders and
 * their total spend to the company id.
 */
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Bratera.Service.Common.Model.Growth.CanduEvent.Traits
{
    public class UsersSpendStrategyTraits : PaymentRecommenderTraits
    {
        [DataMember]
        [JsonProperty(PropertyName = "usersWithHighSpendCount")]
        public int UsersWithHighSpendCount;

        [DataMember]
        [JsonProperty(PropertyName = "usersTotalSpend")]
        public decimal UsersTotalSpend;
    }
}
