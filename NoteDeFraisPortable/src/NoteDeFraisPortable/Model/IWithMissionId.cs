/*
 * Required, non-nullable Mission_Id Guid for objects tied to a mission.
 */
using System;

namespace NoteDeFraisPortable.Model
{
    public interface IWithMissionId
    {
        Guid Mission_Id { get; set; }

    }
}
