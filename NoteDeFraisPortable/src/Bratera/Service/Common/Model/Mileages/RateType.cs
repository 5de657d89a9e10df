using System.Runtime.Serialization;

namespace Bratera.Service.Common.Model.Mileages
{
    /// <summary>
    /// RateTypes for french state mileage scale
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum RateType
    {
        /// <summary>
        /// rate included in imported rates
        /// </summary>
        [EnumMember]
        State = 1,
        /// <summary>
        /// rate not included in imported rates
        /// </summary>
        [EnumMember]
        Custom = 2,
        /// <summary>
        /// rate included in imported rates and can't be edited manually
        /// </summary>
        [EnumMember]
        FixedRate = 3,
        [EnumMember]
        PerDistance = 4,
        [EnumMember]
        PerTrip = 5,
        Fixed = FixedRate,
        Distance = State,
        RateBySegmentAndPower = State,
        TAX_TABLES = State,
        DISTANCE_TYPES = PerDistance,
    }
}
