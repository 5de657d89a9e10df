/*
 * Adds resource keys for tax item types to LocalizationKey. It also adds an attribute that
 * attaches a resource key to an enum member, so the member's display text can be found by
 * reflection.
 */
using System;

namespace NoteDeFraisPortable
{
    public static partial class LocalizationKey
    {
        /// <summary>
        /// Each value is "taxItemType." plus the member's suffix with a lowercase first letter. For
        /// example, TaxItemTypeHTValueKey becomes "taxItemType.hTValue".
        /// </summary>
        public const string TaxItemTypeAddVATTaxCodeKey = "taxItemType.addVATTaxCode";
        public const string TaxItemTypeClaimableVATKey = "taxItemType.claimableVAT";
        public const string TaxItemTypeHTValueKey = "taxItemType.hTValue";
        public const string TaxItemTypeNoneKey = "taxItemType.none";
        public const string TaxItemTypeReimbursedVATKey = "taxItemType.reimbursedVAT";
        public const string TaxItemTypeTTCValueKey = "taxItemType.tTCValue";
        public const string TaxItemTypeTotalHTAndVATKey = "taxItemType.totalHTAndVAT";
        public const string TaxItemTypeTotalHTKey = "taxItemType.totalHT";
        /// <summary>
        /// The only member here without the Key suffix. Its value follows the same pattern:
        /// "taxItemType.totalTTC".
        /// </summary>
        public const string TaxItemTypeTotalTTC = "taxItemType.totalTTC";
        public const string TaxItemTypeTypeTipsKey = "taxItemType.typeTips";
        public const string TaxItemTypeVATAccountBalaceKey = "taxItemType.vATAccountBalace";
        public const string TaxItemTypeVATRateKey = "taxItemType.vATRate";
        public const string TaxItemTypeVATValueKey = "taxItemType.vATValue";

        /// <summary>
        /// Names the localized resource (key or group of keys) that displays an enum member.
        /// </summary>
        [AttributeUsage(AttributeTargets.Field)]
        public sealed class LocalizedResourceAttribute : Attribute
        {
            /// <summary>
            /// Only fields can carry the attribute, and enum members are fields. The key is set
            /// once here.
            /// </summary>
            public LocalizedResourceAttribute(string key)
            {
                Key = key;
            }

            /// <summary>
            /// Get-only, so reading the attribute by reflection always returns the constructor
            /// argument.
            /// </summary>
            public string Key { get; }
        }
    }
}
