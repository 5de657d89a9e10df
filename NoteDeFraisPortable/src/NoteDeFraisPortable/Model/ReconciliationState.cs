/*
 * Lists reconciliation states; numeric order is Pending, Failed, Warning, Success, 0 to 3.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    public enum ReconciliationState
    {
        [EnumMember]
        Pending = 0,

        [EnumMember]
        Failed = 1,

        [EnumMember]
        Warning = 2,

        [EnumMember]
        Success = 3
    }
}
