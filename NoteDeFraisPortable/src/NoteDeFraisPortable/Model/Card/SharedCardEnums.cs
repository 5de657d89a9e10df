/*
 * Declares three enums: transaction sources, redirect sources serialized by member name through
 * the data contract, and reminder kinds with fixed numbers.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model.Card
{
    public enum TransactionSourceEnum
    {
        BrateraCard,
        AlvonorVirtualCard,
        FromImport,
        /// <summary>
        /// Another name for FromImport; both are 2 and compare equal.
        /// </summary>
        ExternalTransaction = FromImport,
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum SwanRedirectSource
    {
        [EnumMember]
        Backend,
        [EnumMember]
        Consent,
        [EnumMember]
        User,
        [EnumMember]
        DefaultOnboarding
    }

    public enum ReminderType
    {
        [EnumMember]
        Mobile = 0,
        [EnumMember]
        UserEmail = 1,
        [EnumMember]
        Support = 2
    }
}
