/*
 * Serialized licence operations with explicit values 0 (add), 1 (delete) and 2 (update).
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum LicencesOperation
    {
        [EnumMember]
        Add = 0,
        [EnumMember]
        Delete = 1,
        [EnumMember]
        Update = 2
    }
}
