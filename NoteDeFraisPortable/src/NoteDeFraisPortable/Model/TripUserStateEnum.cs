using System.Runtime.Serialization;

// This namespace cannot be removed! It will break our mobile applications.
namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = Bratera.Service.Common.Constants.DataContract.Namespace)]
    public enum TripUserStateEnum
    {
        /// <summary>
        /// Role of a user on a trip.
        /// </summary>
        [EnumMember]
        Creator = 0,

        [EnumMember]
        Organizer = 1,

        [EnumMember]
        Supervisor = 2,

        [EnumMember]
        Booker = 3
    }
}
