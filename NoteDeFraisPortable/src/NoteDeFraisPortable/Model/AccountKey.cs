using System.Runtime.Serialization;

// This namespace cannot be removed! It will break our mobile applications.
namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = Bratera.Service.Common.Constants.DataContract.Namespace)]
    public enum AccountKey
    {
        /// <summary>
        /// Accounting journal and account keys. The numbers are shared with the server and must
        /// stay fixed.
        /// </summary>
        [EnumMember]
        CodeJournalNDF = 0,

        [EnumMember]
        CodeJournalAC = 1,

        [EnumMember]
        CompteNonRemboursables = 2,

        [EnumMember]
        CompteRemboursables = 3,

        [EnumMember]
        CompteFacturables = 4,

        [EnumMember]
        CompteVat = 5
    }
}
