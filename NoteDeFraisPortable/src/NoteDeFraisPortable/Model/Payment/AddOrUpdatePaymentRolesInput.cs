/*
 * Data-contract input that sets a user's payment roles as three separate booleans. It also carries
 * the phone number and birth date, and satisfies IWithPaymentRoles like the flag-based
 * PaymentRoles.
 */
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model.Payment
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class AddOrUpdatePaymentRolesInput : IWithPaymentRoles
    {
        [DataMember]
        public Guid UserId { get; set; }
        [DataMember]
        public bool CanInitiatePayments { get; set; }
        [DataMember]
        public bool CanManageMemberships { get; set; }
        [DataMember]
        public bool CanViewAccount { get; set; }
        [DataMember]
        public string PhoneNumber { get; set; }
        [DataMember]
        public DateTime? BirthDate { get; set; }
    }
}
