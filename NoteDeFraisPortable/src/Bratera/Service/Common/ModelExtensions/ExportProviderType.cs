/*
 * Lists the kinds of export a provider can emit, serialized by name. Implicit values run from
 * Daily 0 to UsersEvents 10 in declaration order, so only appending keeps existing numbers.
 */
using System.Runtime.Serialization;

namespace Bratera.Service.Common.ModelExtensions
{
    /// <summary>
    /// Export type available for emitting exports
    /// </summary>
    public enum ExportProviderType
    {
        [EnumMember]
        Daily,
        [EnumMember]
        TR,
        [EnumMember]
        Velo,
        [EnumMember]
        IK,
        [EnumMember]
        DSN,
        [EnumMember]
        Delegation,
        [EnumMember]
        Users,
        [EnumMember]
        Balances,
        [EnumMember]
        UserProjects,
        [EnumMember]
        RestTime,
        [EnumMember]
        UsersEvents,
    }
}
