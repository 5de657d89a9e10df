using Bratera.Service.Common;
using Bratera.Service.Common.ModelExtensions;
using NoteDeFraisPortable.WebService.Api.Interfaces;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService.Api.Input
{
    /// <summary>
    /// This is the request that grants the beneficiary access to the owner's account. UserRights
    /// goes on the wire under the name BeneficiaryRights, and all three members are required.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class DelegatedAccessInput: IDelegatedAccessInput
    {
        /// <summary>Mail of the user who will benefit of the delegated access permission.</summary>
        [DataMember(IsRequired = true)]
        [Description("Mail of the user who will benefit of the delegated access permission.")]
        public string BeneficiaryMail { get; set; }

        /// <summary>Mail of the real account owner.</summary>
        [DataMember(IsRequired = true)]
        [Description("Mail of the real account owner.")]
        public string OwnerMail { get; set; }

        /// <summary>Enum flag attribute which presents the rights given to the beneficiary in the owner account.</summary>
        [DataMember(Name = "BeneficiaryRights", IsRequired = true)]
        [Description("Enum flag attribute which presents the rights given to the beneficiary in the owner account: ")]
        public UserRightsEnum UserRights { get; set; }
    }
}
