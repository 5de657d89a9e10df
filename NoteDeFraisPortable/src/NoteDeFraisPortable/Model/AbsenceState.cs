using System.Runtime.Serialization;

// This namespace cannot be removed! It will break our mobile applications.
namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Absence state exchanged with the server.
    /// </summary>
    [DataContract(Namespace = Bratera.Service.Common.Constants.DataContract.Namespace)]
    public enum AbsenceState
    {
        [EnumMember]
        Canceled = 0,
        [EnumMember]
        Confirmed = 1,
        [EnumMember]
        Undefined = 2,
    }
}
