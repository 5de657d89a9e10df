/*
 * Turns a delegated user record into the public shape of a delegated access grant, which lets a
 * beneficiary act inside an owner's account with a set of rights. The converting constructor is
 * the only place values are mapped; every other member is a plain property that a serializer or
 * caller fills. Source fields named with User become Beneficiary members here, while Owner fields
 * keep the Owner prefix, so Owner_Id stays as named.
 */
using Bratera.Service.Common.ModelExtensions;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.WebService.Api.Interfaces;
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService.Api.Input
{
    public class DelegatedAccessResponse : IDelegatedAccessPublicAPI
    {
        /// <summary>
        /// Leaves every Guid at Guid.Empty and every string and the rights value at their defaults,
        /// for callers or serializers that fill the properties afterwards.
        /// </summary>
        public DelegatedAccessResponse()
        {
        }

        /// <summary>
        /// Copies each field one to one; extendedDelegatedUser must not be null, since the first
        /// assignment dereferences it.
        /// </summary>
        public DelegatedAccessResponse(ExtendedDelegatedUser extendedDelegatedUser)
        {
            Id = extendedDelegatedUser.Id;
            // User_Id on the source becomes BeneficiaryId, so the user side of the record is the
            // beneficiary here.
            BeneficiaryId = extendedDelegatedUser.User_Id;
            Owner_Id = extendedDelegatedUser.Owner_Id;
            BeneficiaryMail = extendedDelegatedUser.UserMail;
            OwnerMail = extendedDelegatedUser.OwnerMail;
            // The rights value is copied unchanged, so whatever flags are set on the source are
            // exactly the ones exposed.
            BeneficiaryRights = extendedDelegatedUser.UserRights;
            OwnerFirstName = extendedDelegatedUser.OwnerFirstName;
            OwnerLastName = extendedDelegatedUser.OwnerLastName;
            BeneficiaryFirstName = extendedDelegatedUser.UserFirstName;
            BeneficiaryLastName = extendedDelegatedUser.UserLastName;
        }

        /// <inheritdoc />
        [DataMember]
        [System.ComponentModel.Description("Identifier of the delegated access")]
        public Guid Id { get; set; }
    
        /// <inheritdoc />
        [DataMember(Name = "BeneficiaryId")]
        [System.ComponentModel.Description("Unique identifier of the account who will benefit of the delegated access permission.")]
        public Guid BeneficiaryId { get; set; }

        /// <inheritdoc />
        [DataMember]
        [System.ComponentModel.Description("Unique identifier of the real account owner.")]
        public Guid Owner_Id { get; set; }

        /// <inheritdoc />
        [DataMember(Name = "BeneficiaryMail")]
        [System.ComponentModel.Description("Mail of the user who will benefit of the delegated access permission.")]
        public string BeneficiaryMail { get; set; }

        /// <inheritdoc />
        [DataMember]
        [System.ComponentModel.Description("Mail of the real account owner.")]
        public string OwnerMail { get; set; }

        /// <inheritdoc />
        [DataMember(Name = "BeneficiaryRights")]
        [System.ComponentModel.Description("Enum flag attribute which presents the rights given to the beneficiary in the owner account: ")]
        public UserRightsEnum BeneficiaryRights { get; set; }

        /// <inheritdoc />
        [DataMember]
        [System.ComponentModel.Description("First name of the account who will benefit of the delegated access permission.")]
        public string OwnerFirstName { get; set; }

        /// <inheritdoc />
        [System.ComponentModel.Description("Last name of the account who will benefit of the delegated access permission.")]
        [DataMember]
        public string OwnerLastName { get; set; }
        
        /// <inheritdoc />
        [DataMember(Name = "BeneficiaryFirstName")]
        [System.ComponentModel.Description("First name of the real account owner.")]
        public string BeneficiaryFirstName { get; set; }

        /// <inheritdoc />
        [DataMember(Name = "BeneficiaryLastName")]
        [System.ComponentModel.Description("Last name of the real account owner.")]
        public string BeneficiaryLastName { get; set; }
        
    }
}
