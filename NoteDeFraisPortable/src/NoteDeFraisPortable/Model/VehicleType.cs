/*
 * Numbers vehicle types for DataContract storage and exchange. The names after None are either
 * aliases of earlier values or two extra values, 10 and 11.
 */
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

        /// <summary>
        /// Moped to Bicycle take 2 to 5 from their order after Car = 1, so inserting a member here
        /// shifts them.
        /// </summary>
        [EnumMember]
        Moped,

        [EnumMember]
        Scooter,

        [EnumMember]
        Motocyle,

        [EnumMember]
        Bicycle,
        [EnumMember]
        Electric = 6,
        [EnumMember]
        Physical = 7,
        [EnumMember]
        CarHorsePower = 8,
        [EnumMember]
        MileageExpenses = 9,
        [EnumMember]
        None = 0,
        Motorcycle = Motocyle,
        Motorbike = Motocyle,
        MOTO_PERSO = 10,
        CAR_PERSO = 11,
        Automobile = Car,
        Bike = Bicycle,
        ElectricCar = Electric,
    }
}
