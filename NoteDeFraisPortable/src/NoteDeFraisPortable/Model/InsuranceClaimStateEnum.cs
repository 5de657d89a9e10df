using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Declaration order fixes the values, Draft 0 and Submitted 1; inserting members renumbers
    /// stored data.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum InsuranceClaimStateEnum
    {
        [EnumMember]
        Draft,
        [EnumMember]
        Submitted,
    }
}
