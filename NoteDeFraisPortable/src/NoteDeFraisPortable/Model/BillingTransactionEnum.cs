/*
 * Marks a billing transaction as debit (0) or credit (1); an unset field reads as Debit.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = Bratera.Service.Common.Constants.DataContract.Namespace)]
    public enum BillingTransactionEnum
    {
        [EnumMember]
        Debit = 0,

        [EnumMember]
        Credit = 1
    }
}
