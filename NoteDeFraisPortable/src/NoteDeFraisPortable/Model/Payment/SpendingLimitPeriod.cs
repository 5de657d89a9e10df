/*
 * Period over which a spending limit applies; Monthly is the default zero value.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model.Payment
{
    public enum SpendingLimitPeriod
    {
        [EnumMember] Monthly = 0,
        [EnumMember] Weekly = 1,
        [EnumMember] Daily = 2
    }
}
