/*
 * Defines a two-value V2 use type and an InvoiceUseType whose base kinds run 0 to 4 and whose
 * bank-transaction kinds start at 100.
 */
using System.Runtime.Serialization;
using Bratera.Service.Common;
using NoteDeFraisPortable.Helpers;

namespace NoteDeFraisPortable.Model
{
    public enum InvoiceUseTypeV2
    {
        NDF = 0,
        AD = 1
    }

    /// <summary>
    /// Every member carries a localized resource under the same NatureInvoiceUseType key alongside
    /// its EnumMember.
    /// </summary>
    [DataContract(Namespace = Constants.DataContract.Namespace)]
    public enum InvoiceUseType
    {
        [EnumMember]
        [LocalizationKey.LocalizedResource(LocalizationKey.NatureInvoiceUseType)]
        NoteDeFrais = 0,
        [EnumMember]
        [LocalizationKey.LocalizedResource(LocalizationKey.NatureInvoiceUseType)]
        Advance = 1,
        [EnumMember]
        [LocalizationKey.LocalizedResource(LocalizationKey.NatureInvoiceUseType)]
        Credit = 2,
        [EnumMember]
        [LocalizationKey.LocalizedResource(LocalizationKey.NatureInvoiceUseType)]
        Perdiem = 3, // perdiem use type without daily expense are transit in a real invoice
        [EnumMember]
        [LocalizationKey.LocalizedResource(LocalizationKey.NatureInvoiceUseType)]
        Mileage = 4, // mileage use type without daily expense are transit in a real invoice

        /// <summary>
        /// The jump from 4 to 100 leaves 5 to 99 unnamed; casting such a number gives a value whose
        /// ToString is just its digits.
        /// </summary>
        [EnumMember]
        [LocalizationKey.LocalizedResource(LocalizationKey.NatureInvoiceUseType)]
        BankTransaction = 100,
        [EnumMember]
        [LocalizationKey.LocalizedResource(LocalizationKey.NatureInvoiceUseType)]
        AdBankTransaction = 101,
        [EnumMember]
        [LocalizationKey.LocalizedResource(LocalizationKey.NatureInvoiceUseType)]
        NDFBankTransaction = 102,
    }
}
