using System.Runtime.Serialization;

// This namespace cannot be removed! It will break our mobile applications.
namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = Bratera.Service.Common.Constants.DataContract.Namespace)]
    public enum BookingSourceEnum
    {
        /// <summary>
        /// Numbering starts at 1, so 0 is not a valid source.
        /// </summary>
        [EnumMember]
        Egencia = 1,
        [EnumMember]
        TravelPlanet = 2,
        [EnumMember]
        Amplitudes = 3,
        [EnumMember]
        API = 4
    }
}
