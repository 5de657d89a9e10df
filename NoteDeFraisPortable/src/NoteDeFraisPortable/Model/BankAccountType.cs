using System.Runtime.Serialization;

// This namespace cannot be removed! It will break our mobile applications.
namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = Bratera.Service.Common.Constants.DataContract.Namespace)]
    public enum BankAccountType
    {
        /// <summary>
        /// Bank account format: SEPA or the French RIB.
        /// </summary>
        [EnumMember]
        SEPA = 0,
        [EnumMember]
        RIB = 1
    }
}
