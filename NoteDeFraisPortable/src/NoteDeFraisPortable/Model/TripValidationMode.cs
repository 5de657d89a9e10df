using System.Runtime.Serialization;

// This namespace cannot be removed! It will break our mobile applications.
namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Validation mode of Trips
    /// </summary>
    [DataContract(Namespace = Bratera.Service.Common.Constants.DataContract.Namespace)]
    public enum TripValidationMode
    {
        /// <summary>
        /// SmartMission is a separate validation mode, distinct from Auto.
        /// </summary>
        [EnumMember]
        None = 0,

        [EnumMember]
        Manual = 1,

        [EnumMember]
        Auto = 2,

        [EnumMember]
        SmartMission = 3
    }
}
