/*
 * Selects all, advance or restitution uses; All is 0, the value of an unset field.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    public enum AdvanceUseType
    {
        [EnumMember]
        All = 0,
        [EnumMember]
        Advance = 1,
        [EnumMember]
        Restitution = 2
    }
}
