using System;
using System.Runtime.Serialization;

// This namespace cannot be removed! It will break our mobile applications.
namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Flags: values are powers of two, so one value can combine several absence types; 1 is not
    /// used.
    /// </summary>
    [Flags]
    public enum AbsenceTypes
    {
        [EnumMember]
        PaidLeave = 2,
        [EnumMember]
        Sickness = 4,
        [EnumMember]
        RTT = 8,
        [EnumMember]
        Other = 16
    }
}
