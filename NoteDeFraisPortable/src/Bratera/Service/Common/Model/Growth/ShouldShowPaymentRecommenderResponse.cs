/*
 * Answer to whether the payment recommender should be shown, together with an optional trigger
 * type.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Bratera.Service.Common.Model.Growth
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ShouldShowPaymentRecommenderResponse
    {
        [DataMember]
        [JsonProperty(PropertyName = "ShowPaymentRecommender")]
        public bool ShowPaymentRecommender { get; set; }

        [DataMember]
        [JsonProperty(PropertyName = "TriggerType")]
        public PaymentRecommenderTriggerType? TriggerType { get; set; }

        /// <summary>
        /// Has no DataMember, so data contract serialization leaves it out. The constructors never
        /// set it, so it stays null until assigned.
        /// </summary>
        public List<UserSpend> UsersTotalSpend { get; set; }

        public ShouldShowPaymentRecommenderResponse() {}

        public ShouldShowPaymentRecommenderResponse(bool showPaymentRecommender,
            PaymentRecommenderTriggerType? triggerType)
        {
            ShowPaymentRecommender = showPaymentRecommender;
            TriggerType = triggerType;
        }
    }
}
