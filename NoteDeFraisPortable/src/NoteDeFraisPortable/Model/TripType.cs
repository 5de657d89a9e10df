using System.Runtime.Serialization;

// This namespace cannot be removed! It will break our mobile applications.
namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = Bratera.Service.Common.Constants.DataContract.Namespace)]
    public enum TripType
    {
        /// <summary>
        /// Undefined is 0, so unset trips default to it.
        /// </summary>
        [EnumMember]
        Undefined = 0,

        [EnumMember]
        Pro = 1,

        [EnumMember]
        Private = 2
    }
}
