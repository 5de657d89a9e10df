/*
 * Category details for purchases, adding a nullable payment delay and paid flag.
 */
using System.Runtime.Serialization;

namespace Bratera.Service.Common
{
    public class PurchaseDetails : CategoryDetails
    {
        /// <summary>
        /// Chains to the parameterless constructor first, so the base is tagged
        /// DetailsType.Purchase before the two values are set.
        /// </summary>
        public PurchaseDetails(int? paymentDelay, bool? isPayed) : this()
        {
            this.PaymentDelay = paymentDelay;
            this.IsPayed = isPayed;
        }
        public PurchaseDetails() : base(DetailsType.Purchase)
        {
        }

        [DataMember]
        public int? PaymentDelay { get; set; }

        [DataMember]
        public bool? IsPayed { get; set; }
    }
}
