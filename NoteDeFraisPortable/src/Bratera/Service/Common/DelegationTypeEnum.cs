/*
 * Serializable delegation kind: None is zero and therefore the default, and the other two members
 * tell external users from internal ones.
 */
using System.Runtime.Serialization;

namespace Bratera.Service.Common
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum DelegationTypeEnum
    {
        [EnumMember]
        None = 0,

        [EnumMember]
        ExternalUser = 1,

        [EnumMember]
        InternalUser = 2,
    }
}
