/*
 * Serialized scopes of related users. Values run from 1 to 3, so default 0 matches no member.
 */
using System.Runtime.Serialization;
using Bratera.Service;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum ListUserRelation
    {
        [EnumMember]
        Management = 1,
        [EnumMember]
        All = 2,
        [EnumMember]
        Coworker = 3
    }
}
