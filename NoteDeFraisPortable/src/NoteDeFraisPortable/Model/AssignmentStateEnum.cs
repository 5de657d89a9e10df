using Bratera.Service.Common;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// All is a filter, not a state.
    /// </summary>
    public enum AssignmentStateEnum
    {
        All = 0,
        Assigned = 1, // entity where UserId.HasValue == true
        Free = 2,     // entity where UserId.HasValue == false
    }
}
