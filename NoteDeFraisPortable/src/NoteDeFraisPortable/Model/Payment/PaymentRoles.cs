/*
 * Persisted payment roles of a user within a company link, with membership status and consent
 * state. Roles is a flag set. The boolean accessors test single flags and have no DataMember, so
 * data-contract serialization sends only Roles. RolesToNotify is a separate flag set.
 */
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model.Payment
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class PaymentRoles : IWithId, IPersistentObject, IWithUserId, IWithCompanyLinkId, IWithCreationDate, IWithPaymentRoles
    {
        [DataMember]
        public Guid Id { get; set; }
        [DataMember]
        public Guid User_Id { get; set; }
        [DataMember]
        public Guid CompanyLinkId { get; set; }

        [DataMember]
        public AccountMembershipStatus Status { get; set; }

        [DataMember]
        public PaymentRolesEnum Roles { get; set; }

        [DataMember]
        public PaymentRolesEnum RolesToNotify { get; set; }

        [DataMember]
        public bool IsLegalRepresentative { get; set; }

        [DataMember]
        public bool IsRoleUpdateConsentPending { get; set; }

        [DataMember]
        public string ConsentUrl { get; set; }

        [DataMember]
        public string PhoneNumber { get; set; }

        [DataMember]
        public DateTime? BirthDate { get; set; }

        [DataMember]
        public Guid? RolesChangedBy { get; set; }

        [DataMember]
        public DateTime CreationDate { get; set; }
        /// <summary>
        /// Derived from Roles on each read; setting these values means changing the Roles flags.
        /// </summary>
        public bool CanManageMemberships { get => Roles.HasFlag(PaymentRolesEnum.CanManageMemberships); }

        public bool CanViewAccount { get => Roles.HasFlag(PaymentRolesEnum.CanViewAccount);  }

        public bool CanInitiatePayments { get => Roles.HasFlag(PaymentRolesEnum.CanInitiatePayments); }


    }
}
