/*
 * Serialized link kinds, implicitly numbered 0 (Invoice), 1 (Restitution) and 2 (Booked).
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum LinkedInvoiceAndRestitutionType
    {
        [EnumMember]
        Invoice,
        [EnumMember]
        Restitution,
        [EnumMember]
        Booked
    }
}
