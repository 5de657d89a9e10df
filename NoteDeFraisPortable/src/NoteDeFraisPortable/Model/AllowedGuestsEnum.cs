/*
 * Lists guest conditions after Any as with/without pairs for any guests, internal guests and
 * external guests.
 */
using System.Runtime.Serialization;

// This namespace cannot be removed! It will break our mobile applications.
namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Values are explicit, 0 to 6, and Any is 0, so an unset field reads as Any.
    /// </summary>
    [DataContract(Namespace = Bratera.Service.Common.Constants.DataContract.Namespace)]
    public enum AllowedGuestsEnum
    {
        [EnumMember]
        Any = 0,

        [EnumMember]
        WithGuests = 1,

        [EnumMember]
        WithoutGuests = 2,

        [EnumMember]
        WithInternalGuests = 3,

        [EnumMember]
        WithoutInternalGuests = 4,

        [EnumMember]
        WithExternalGuests = 5,

        [EnumMember]
        WithoutExternalGuests = 6
    }
}
