/*
 * Data-contract buckets for first-month usage timing, rising from Unknown = 0 through FirstWeek =
 * 1 to PastFirstMonth = 4.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    [DataContract( Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData" )]
    public enum UsageTimingFirstMonth
    {
        [EnumMember]
        Unknown = 0,

        [EnumMember]
        FirstWeek,

        [EnumMember]
        SecondWeek,

        [EnumMember]
        SecondHalfOfFirstMonth,

        [EnumMember]
        PastFirstMonth
    }
}
