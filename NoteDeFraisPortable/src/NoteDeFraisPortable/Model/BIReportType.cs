/*
 * Picks a standard report or one including bookings; Standard is 0.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    public enum BIReportType
    {
        [EnumMember]
        Standard = 0,
        [EnumMember]
        WithBookings = 1
    }
}
