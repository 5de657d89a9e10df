using System.Runtime.Serialization;

// This namespace cannot be removed! It will break our mobile applications.
namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = Bratera.Service.Common.Constants.DataContract.Namespace)]
    public enum TripState
    {
        /// <summary>
        /// Trip completeness: Missing has no data, ExpectingReturn lacks the return leg, Overlapped
        /// clashes with another trip.
        /// </summary>
        [EnumMember]
        Missing = 0,

        [EnumMember]
        Complete = 1,

        [EnumMember]
        ExpectingReturn = 2,

        [EnumMember]
        Overlapped = 3
    }
}
