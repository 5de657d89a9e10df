/*
 * Serializable VAT settings: VatAccount ties a VAT rate to an accounting account with an optional
 * claim rate, and VatCode pairs a claim rate with a code and an optional tag. VatAccount's
 * attributes expose the same three fields both to the generic export and to column-based import,
 * and its Equals and GetHashCode let instances serve as keys in sets and dictionaries.
 */
using System;
using System.Runtime.Serialization;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Service.Common;
using Newtonsoft.Json;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model.Integrations.Imports;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class VatAccount : WebService.Api.Interfaces.IVatAccountPublicApi
    {
        [DataMember]
        [ExportableProperty("GenExport.Category.VatAccountByRate.Account", 2)]
        [ColumnSettings(ImportColumnType.String, required: false, columnName: "-", resourceNameKey: "GenExport.Category.VatAccountByRate.Account0", DescriptionKey = "GenExport.Category.VatAccountByRate.Account.Description")]
        public string Account { get; set; }
        [DataMember]
        [ExportableProperty("GenExport.Category.VatAccountByRate.Rate", 1)]
        [ColumnSettings(ImportColumnType.Decimal, required: false, columnName: "-", resourceNameKey: "GenExport.Category.VatAccountByRate.Rate0", DescriptionKey = "GenExport.Category.VatAccountByRate.Rate.Description")]
        public decimal VatRate { get; set; }
        [DataMember]
        [ExportableProperty("GenExport.Category.VatAccountByRate.VatClaimRate", 3)]
        [ColumnSettings(ImportColumnType.Decimal, required: false, columnName: "-", resourceNameKey: "GenExport.Category.VatAccountByRate.VatClaimRate0", DescriptionKey = "GenExport.Category.VatAccountByRate.VatClaimRate.Description")]
        public decimal? VatClaimRate { get; set; }

        public VatAccount(string account, decimal vatRate, decimal? vatClaimRate = null)
        {
            Account = account;
            VatRate = vatRate;
            VatClaimRate = vatClaimRate;
        }

        /// <summary>
        /// Equality uses VatRate and Account only, so two accounts differing just in VatClaimRate
        /// are equal, e.g. ("A", 20m, 1m) equals ("A", 20m, null).
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is VatAccount))
            {
                return false;
            }
            var other = ((VatAccount)obj);
            return VatRate == other.VatRate && Account == other.Account;
        }

        /// <summary>
        /// Consistent with Equals, only Account and VatRate feed the hash; a null or empty Account
        /// contributes nothing, so ("", 20m) and (null, 20m) hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            // ReSharper disable once NonReadonlyMemberInGetHashCode
            if (!string.IsNullOrEmpty(Account))
            {
                return Account.GetHashCode() + VatRate.GetHashCode();
            }
            else
            {
                return VatRate.GetHashCode();
            }
        }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class VatCode
    {
        /// <summary>
        /// Parameterless constructor used by Json.NET, leaving all members null.
        /// </summary>
        [JsonConstructor]
        public VatCode() { }

        public VatCode(decimal? claimRate, string code, Guid? tagId = null)
        {
            ClaimRate = claimRate;
            Code = code;
            TagId = tagId;
        }

        [DataMember]
        public decimal? ClaimRate { get; set; }
        [DataMember]
        public string Code { get; set; }
        /// <summary>
        /// A null TagId is omitted from the serialized output.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public Guid? TagId { get; set; }
    }
}
