/*
 * Marks a vehicle as personal (0) or professional (1); an unset field reads as Personal.
 */
using System.Runtime.Serialization;
using Bratera.Service.Common;

namespace NoteDeFraisPortable.Model.Mileages
{
    [DataContract(Namespace = Constants.DataContract.Namespace)]
    public enum VehicleOwnershipType
    {
        [EnumMember]
        Personal = 0,
        [EnumMember]
        Professional = 1
    }
}
