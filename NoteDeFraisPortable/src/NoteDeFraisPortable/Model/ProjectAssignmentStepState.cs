using System.Runtime.Serialization;

// This namespace cannot be removed! It will break our mobile applications.
namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Step state; Warning marks a step that finished with issues.
    /// </summary>
    [DataContract(Namespace = Bratera.Service.Common.Constants.DataContract.Namespace)]
    public enum ProjectAssignmentStepState
    {
        [EnumMember]
        Pending = 0,

        [EnumMember]
        Success = 1,

        [EnumMember]
        Failed = 2,

        [EnumMember]
        Warning = 3
    }
}
