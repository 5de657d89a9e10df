/*
 * Serialized lead kinds with explicit values 0, 1 and 2, fixed regardless of declaration order.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum LeadTypeEnum
    {
        [EnumMember]
        CustomerCaseLead = 0,
        [EnumMember]
        ContactLead = 1,
        [EnumMember]
        AttendDemoLead = 2
    }
}
