using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Starts at 1, so a default 0 is not a valid vehicle type.
    /// </summary>
    [DataContract( Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData" )]
    public enum VehicleType
    {
        [EnumMember]
        Car = 1,

        [EnumMember]
        Moped,

        [EnumMember]
        Scooter,

        [EnumMember]
        Motocyle,

        [EnumMember]
        Bicycle
    }
}
