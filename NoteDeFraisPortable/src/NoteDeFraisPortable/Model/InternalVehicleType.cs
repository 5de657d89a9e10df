/*
 * Lists the kinds of vehicle an internal record can carry, as DataContract enum values 0 to 8. The
 * trailing names are aliases that reuse those values rather than adding new ones.
 */
using System.Runtime.Serialization;


namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Explicit values are stored, so keep them fixed.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum InternalVehicleType
    {
        [EnumMember]
        None = 0,

        [EnumMember]
        Personal = 1,

        [EnumMember]
        Professional = 2,
        [EnumMember]
        Bike = 3,
        [EnumMember]
        Car = 4,
        [EnumMember]
        Received = 5,
        [EnumMember]
        Fixed = 6,
        [EnumMember]
        Workflow = 7,
        [EnumMember]
        All = 8,
        BIKE = Bike,
        Mine = Personal,
        Public = Professional,
        NotSet = All,
    }
}
