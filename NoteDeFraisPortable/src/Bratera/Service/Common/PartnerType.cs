/*
 * Lists partner categories; Account is an alias of Accountant (value 0) and, lacking EnumMember,
 * stays outside the data contract.
 */
using System.Runtime.Serialization;

namespace Bratera.Service.Common
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum PartnerType
    {
        [EnumMember]
        Accountant,
        [EnumMember]
        ResellerBusinessContributor,
        [EnumMember]
        Sync,
        [EnumMember]
        ResellerDistributor,
        Account = Accountant,
    }
}
