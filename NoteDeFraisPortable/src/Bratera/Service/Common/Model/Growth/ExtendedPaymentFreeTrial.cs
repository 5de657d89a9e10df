/*
 * Extends a payment free trial with a card-holder count and a total amount, and can be built by
 * copying an existing trial's fields.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bratera.Service.Common.Model.Growth
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ExtendedPaymentFreeTrial : PaymentFreeTrial
    {
        [DataMember, JsonProperty(PropertyName = "cardHoldersCount")]
        public int CardHoldersCount { get; set; }

        [DataMember, JsonProperty(PropertyName = "totalAmount")]
        public decimal TotalAmount { get; set; }

        public ExtendedPaymentFreeTrial() { }

        /// <summary>
        /// Copies the listed base members one by one; any base member not listed here keeps its
        /// default. A null trial gives an instance with all defaults. CardHoldersCount and
        /// TotalAmount are never set here and stay zero.
        /// </summary>
        public ExtendedPaymentFreeTrial(PaymentFreeTrial paymentFreeTrial)
        {
            if (paymentFreeTrial != null)
            {
                Id = paymentFreeTrial.Id;
                AdminId = paymentFreeTrial.AdminId;
                IsExpirationEmailSent = paymentFreeTrial.IsExpirationEmailSent;
                IsReminderEmailSent = paymentFreeTrial.IsReminderEmailSent;
                IsActivated = paymentFreeTrial.IsActivated;
                IsRestricted = paymentFreeTrial.IsRestricted;
                IsOptedOut = paymentFreeTrial.IsOptedOut;
                CreatedAt = paymentFreeTrial.CreatedAt;
                UpdatedAt = paymentFreeTrial.UpdatedAt;
                FreeTrialStartDate = paymentFreeTrial.FreeTrialStartDate;
            }
        }
    }
}
