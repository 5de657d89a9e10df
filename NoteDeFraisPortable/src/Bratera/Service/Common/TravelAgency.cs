/*
 * Lists travel agencies, serialized by name under the shared data contract. Implicit values follow
 * declaration order, 0 for the first through 10 for the last, so only appending keeps existing
 * numbers.
 */
using System.Runtime.Serialization;

namespace Bratera.Service.Common
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum TravelAgency
    {
        [EnumMember]
        Bratera,
        [EnumMember]
        Egencia,
        [EnumMember]
        Uber,
        [EnumMember]
        Amex,
        [EnumMember]
        Notilus,
        [EnumMember]
        AirPlus,
        [EnumMember]
        Havas,
        [EnumMember]
        Drabenex,
        [EnumMember]
        Valritix,
        [EnumMember]
        Selectour,
        [EnumMember]
        Trainline
    }
}
