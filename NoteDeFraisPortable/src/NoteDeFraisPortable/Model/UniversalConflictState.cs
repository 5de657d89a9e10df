using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Conflict state of a synced item. Pending states are still active; Refused states keep the
    /// conflict so the display can explain it.
    /// </summary>
    public enum UniversalConflictState
    {
    /// <summary>
    /// No conflict.
    /// </summary>
    [EnumMember]
        None = 0,
        /// <summary>
        /// Delete is pending but still active
        /// </summary>
        [EnumMember]
        PendingDelete = 1,
        /// <summary>
        /// Delete is refused, but we keep meaning of conflict so we can know why this item is illustrated
        /// </summary>
        [EnumMember]
        RefusedDelete = 2,
        /// <summary>
        /// New is pending but still active
        /// </summary>
        [EnumMember]
        PendingNew = 3,
        /// <summary>
        /// We keep information of conflict so we can understand why this item is illustrated as new
        /// </summary>
        [EnumMember]
        RefusedNew = 4,
        /// <summary>
        /// Modification is pending but still active
        /// </summary>
        [EnumMember]
        PendingModified = 5,
        /// <summary>
        /// We keep information of conflict so we can understand why this item is still modified
        /// </summary>
        [EnumMember]
        RefusedModified = 6,

        /// <summary>
        /// Has no EnumMember attribute, unlike the other members.
        /// </summary>
        RefusedModifiedBecauseOfMissingRate = 7,
    }
}
