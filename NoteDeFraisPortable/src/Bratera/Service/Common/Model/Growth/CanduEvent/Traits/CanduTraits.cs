/*
 * Top-level traits object for the growth event payload, combining today's date text with the free
 * trial and card traits. Both constructors build the trial traits and today's date from the same
 * user language and the same optional clock. The payment recommender traits and the two boolean
 * flags are never set here; they stay null or false until a caller fills them.
 */
using Bratera.Foundations.Globalization;
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;

namespace Bratera.Service.Common.Model.Growth.CanduEvent.Traits
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class CanduTraits
    {
        [DataMember]
        [JsonProperty(PropertyName = "today")]
        public string Today;

        [DataMember]
        [JsonProperty(PropertyName = "paymentFreeTrial")]
        public PaymentFreeTrialTraits PaymentFreeTrial;

        [DataMember]
        [JsonProperty(PropertyName = "brateraCards")]
        public BrateraCardsTraits BrateraCards;

        [DataMember]
        [JsonProperty(PropertyName = "paymentRecommender")]
        public PaymentRecommenderTraits PaymentRecommender;

        [DataMember]
        [JsonProperty(PropertyName = "hasSwanIntegration")]
        public bool HasSwanIntegration { get; set; }

        [DataMember]
        [JsonProperty(PropertyName = "canManageCards")]
        public bool CanManageCards { get; set; }


        public CanduTraits() { }

        public CanduTraits(ExtendedPaymentFreeTrial extendedPaymentFreeTrial, string userLanguage, DateTime? utcNow = null)
        {
            PaymentFreeTrial = new PaymentFreeTrialTraits(extendedPaymentFreeTrial, userLanguage, utcNow);
            // Only the extended trial supplies card figures; the constructor that takes a plain
            // PaymentFreeTrial falls back to the zeroed default card traits.
            BrateraCards = new BrateraCardsTraits(extendedPaymentFreeTrial);
            InitToday(userLanguage, utcNow);
        }

        public CanduTraits(PaymentFreeTrial paymentFreeTrial, string userLanguage, DateTime? utcNow = null)
        {
            PaymentFreeTrial = new PaymentFreeTrialTraits(paymentFreeTrial, userLanguage, utcNow);
            BrateraCards = new BrateraCardsTraits();
            InitToday(userLanguage, utcNow);
        }


        private void InitToday(string userLanguage, DateTime? utcNow = null)
        {
            // Formats the date as day, full month name and year in the user's culture. When utcNow
            // is null, the current UTC time is used.
            Today = (utcNow ?? DateTime.UtcNow).ToString("d MMMM yyyy", BaseLocalizedResourceManager.GetCultureInfo(userLanguage));
        }
    }
}
