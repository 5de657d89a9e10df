/*
 * Holds five nullable timestamps about offer expiration and payment failures as a data contract;
 * each member is null until a date is assigned to it.
 */
using System;
using System.Runtime.Serialization;

namespace Bratera.Service.Common
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class OfferReminders
    {
        [DataMember]
        public DateTime? ExpirationReminder { get; set; }  

        [DataMember]
        public DateTime? SubscriptionExpired { get; set; }  

        [DataMember]
        public DateTime? PaymentFailedReminder { get; set; }

        [DataMember]
        public DateTime? LastPaymentFail { get; set; }

        [DataMember]
        public DateTime? LastNotifiedPaymentFail { get; set; }
    }
}
