/*
 * Describes a mission order: free-text details, departure and destination, mission type, and start
 * and end dates that may each be left unset.
 */
using System;

namespace NoteDeFraisPortable.Model
{
    public interface IMissionOrder
    {
        string MissionOrderDetails { get; set; }

        DateTime? MissionOrderStartDate { get; set; }

        DateTime? MissionOrderEndDate { get; set; }

        string MissionOrderDeparture { get; set; }

        string MissionOrderDestination { get; set; }

        MissionType MissionType { get; set; }
    }
}
