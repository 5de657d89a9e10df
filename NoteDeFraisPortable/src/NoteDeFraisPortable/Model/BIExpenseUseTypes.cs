using System;
using System.Runtime.Serialization;
using Bratera.Service.Common;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// We use flag for specifying values that property can apply to
    /// </summary>
    [Flags]
    public enum BIExpenseUseTypes
    {
        /// <summary>
        /// Flags, so a report can combine advances, credits and bookings.
        /// </summary>
        [EnumMember]
        Advance = 1,
        [EnumMember]
        Credit = 2,
        [EnumMember]
        Booking = 4
    }
}
