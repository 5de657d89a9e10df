/*
 * Required start and end times as settable, non-nullable DateTime properties.
 */
using System;

namespace NoteDeFraisPortable.Model
{
    public interface IWithStartTimeAndEndTime
    {
        DateTime StartTime { get; set; }
        DateTime EndTime { get; set; }
    }
}
