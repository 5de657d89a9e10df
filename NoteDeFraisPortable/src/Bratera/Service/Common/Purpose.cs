using System.Runtime.Serialization;

namespace Bratera.Service.Common
{
    /// <summary>
    /// This enum is mapped on Egencia's enum
    /// </summary>
    public enum Purpose
    {
        /// <summary>
        /// Implicit values: Professional 0, Personnal 1, Travel 2.
        /// </summary>
        [EnumMember]
        Professional,

        /// <summary>
        /// The member is spelled Personnal and must be used that way.
        /// </summary>
        [EnumMember]
        Personnal,

        /// <summary>
        /// Value 2.
        /// </summary>
        [EnumMember]
        Travel,
    }
}
