using System.Runtime.Serialization;

// This namespace cannot be removed! It will break our mobile applications.
namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Empty namespace with explicit uppercase EnumMember values: these are matched by text, so
    /// renaming a member does not change its serialized form.
    /// </summary>
    [DataContract(Namespace = "")]
    public enum BookingApprovalStateEnum
    {
        [EnumMember(Value = "PENDING")]
        Pending = 0,

        [EnumMember(Value = "APPROVED")]
        Approved = 1,

        [EnumMember(Value = "REJECTED")]
        Rejected = 2,
    }
}
