using System.Runtime.Serialization;

namespace Bratera.Service.Common.Import.ImportFormat
{
    /// <summary>
    /// Regroup differents kind of imports different.
    /// </summary>
    public enum ImportFormatType
    {
        /// <summary>
        /// import of credit card planet payment transaction
        /// </summary>
        [EnumMember]
        Card,
        /// <summary>
        /// import of travel planet transaction
        /// </summary>
        [EnumMember]
        Travel
    }
}
