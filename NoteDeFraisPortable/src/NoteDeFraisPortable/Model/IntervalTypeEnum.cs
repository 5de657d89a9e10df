/*
 * Serialized interval kinds, from calendar units to invoice-based and custom periods, implicitly
 * numbered 0 to 5.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum IntervalTypeEnum
    {
        [EnumMember]
        Day,
        [EnumMember]
        WeekDays,
        [EnumMember]
        Month,
        [EnumMember]
        Year,
        [EnumMember]
        Invoice,
        [EnumMember]
        CustomPeriod
    }
}
