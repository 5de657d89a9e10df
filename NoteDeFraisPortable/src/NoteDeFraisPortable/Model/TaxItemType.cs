/*
 * Lists tax item kinds, each tied through LocalizedResource to a localization key for its label.
 * None is 0 and the other twelve members take single bits from 1 to 2048.
 */
using Bratera.Service.Common;
using NoteDeFraisPortable.Helpers;
using System.Runtime.Serialization;

// This namespace cannot be removed! It will break our mobile applications.
namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// The enum has no Flags attribute, yet its bits do not overlap, so values can be OR-ed:
    /// TaxRate | TaxAccount is 10, which ToString prints as 10 rather than as names.
    /// </summary>
    [DataContract(Namespace = Constants.DataContract.Namespace)]
    public enum TaxItemType
    {
        [EnumMember]
        [LocalizationKey.LocalizedResource(LocalizationKey.TaxItemTypeNoneKey)]
        None = 0,

        [EnumMember]
        [LocalizationKey.LocalizedResource(LocalizationKey.TaxItemTypeTotalHTAndVATKey)]
        TotalHTAndTaxSum = 1,

        [EnumMember]
        [LocalizationKey.LocalizedResource(LocalizationKey.TaxItemTypeVATRateKey)]
        TaxRate = 2,

        /// <summary>
        /// Value 4 stays taken by this member, so stored 4s still decode to it, and a new member
        /// given 4 would become its alias.
        /// </summary>
        [EnumMember]
        [LocalizationKey.LocalizedResource(LocalizationKey.TaxItemTypeAddVATTaxCodeKey)]
        TaxCode_Obsolete = 4, // TaxCode is deprecated, do not use it
        [EnumMember]
        [LocalizationKey.LocalizedResource(LocalizationKey.TaxItemTypeVATAccountBalaceKey)]
        TaxAccount = 8,

        [EnumMember]
        [LocalizationKey.LocalizedResource(LocalizationKey.TaxItemTypeTotalHTKey)]
        TotalHTWithoutTaxSum = 16,

        [EnumMember]
        [LocalizationKey.LocalizedResource(LocalizationKey.TaxItemTypeTotalTTC)]
        TotalTTC = 32,

        [EnumMember]
        [LocalizationKey.LocalizedResource(LocalizationKey.TaxItemTypeVATValueKey)]
        VatValue = 64,

        [EnumMember]
        [LocalizationKey.LocalizedResource(LocalizationKey.TaxItemTypeHTValueKey)]
        HtValue = 128,

        [EnumMember]
        [LocalizationKey.LocalizedResource(LocalizationKey.TaxItemTypeTTCValueKey)]
        TtcValue = 256,

        [EnumMember]
        [LocalizationKey.LocalizedResource(LocalizationKey.TaxItemTypeClaimableVATKey)]
        TaxClaimableRate = 512,

        [EnumMember]
        [LocalizationKey.LocalizedResource(LocalizationKey.TaxItemTypeReimbursedVATKey)]
        TaxReimbursementRate = 1024,

        /// <summary>
        /// Tips holds the highest bit in use, 2048.
        /// </summary>
        [EnumMember]
        [LocalizationKey.LocalizedResource(LocalizationKey.TaxItemTypeTypeTipsKey)]
        Tips = 2048,
    }
}
