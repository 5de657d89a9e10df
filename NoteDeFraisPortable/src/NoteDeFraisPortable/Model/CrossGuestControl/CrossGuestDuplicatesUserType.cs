/*
 * Data-contract enum for cross-guest duplicate cases, with its three members fixed at 0 to 2.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model.CrossGuestControl
{
    [DataContract(Namespace = "")]
    public enum CrossGuestDuplicatesUserType
    {
        [EnumMember]
        OwnerAsGuest = 0,
        [EnumMember]
        GuestAsOwner = 1,
        [EnumMember]
        GuestAsGuest = 2
    }
}
