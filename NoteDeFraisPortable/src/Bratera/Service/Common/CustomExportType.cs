using System.Runtime.Serialization;

namespace Bratera.Service.Common
{
    /// <summary>
    /// Values are implicit and follow declaration order, so insert new types only at the end.
    /// </summary>
    public enum CustomExportType
    {
        [EnumMember]
        Default,
        [EnumMember]
        Mission,
        [EnumMember]
        ForRenvidor,
        [EnumMember]
        ForBradevo,
        [EnumMember]
        ForLanlaTro,
        [EnumMember]
        ForTorviRo,
        /// <summary>
        /// Export table containing a new WithLink field  within header's and in transaction's data
        /// </summary>
        [EnumMember]
        WithLink,
        /// <summary>
        /// Export table containing expense and refundings records with inverted credit and debit account names
        /// as it should respect the expected EBP's CSV format
        /// </summary>
        [EnumMember]
        InvertedCreditAndDebit
    }
}
