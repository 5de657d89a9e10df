/*
 * Internal roles for a user, numbered 0 to 6 by order; GetReceiverIds reports one of them through
 * its out parameter.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    public enum InternalUserFunction
    {
        [EnumMember]
        Employee,

        [EnumMember]
        Administrator,

        [EnumMember]
        Manager,

        [EnumMember]
        Accountant,

        [EnumMember]
        Validator,

        [EnumMember]
        Reviewer,

        [EnumMember]
        ProjectReviewer
    }
}
