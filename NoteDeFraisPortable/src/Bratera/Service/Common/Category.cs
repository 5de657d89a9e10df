using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Model;
using SQLite.Net.Attributes;

namespace Bratera.Service.Common
{
    /// <summary>
    /// An expense category of the company: names, primitives, accounting settings and field states.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public partial class Category : ABindableWithSyncState, ICategory, ICategorySettings, IWithId, IPersistentObject, IWithName
    {
        /// <summary>
        /// Name given to a category whose name was marked "_treated".
        /// </summary>
        public const string TreatedKeyword = "_treated";

        [Column(nameof(Name))]
        [DataMember]
        public string Name { get; set; }

        [Column(nameof(Name_EN))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string Name_EN { get; set; }

        [Column(nameof(Name_FR))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string Name_FR { get; set; }

        [Column(nameof(Description))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string Description { get; set; }

        [Column(nameof(PrimitiveCategories))]
        [DataMember]
        public string PrimitiveCategories { get; set; }

        [Column(nameof(ParentCategory_Id))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public Guid? ParentCategory_Id { get; set; }

        [Column(nameof(IsActive))]
        [DataMember]
        public bool? IsActive { get; set; }

        [Column(nameof(IsSpecial))]
        [DataMember]
        public bool IsSpecial { get; set; }

        [Column(nameof(IsFavorite))]
        [DataMember(IsRequired = false)]
        public bool IsFavorite { get; set; }

        [Column(nameof(TrackingId))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public Guid? TrackingId { get; set; }

        [Column(nameof(CategoryUseType))]
        [DataMember(IsRequired = false)]
        public CategoryUseType CategoryUseType { get; set; }

        [Column(nameof(MealCategory))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public MealCategory? MealCategory { get; set; }

        [Column(nameof(FieldsStatesStr))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string FieldsStatesStr { get; set; }

        [Column(nameof(SpecialFieldsStr))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string SpecialFieldsStr { get; set; }

        [Obsolete("VatClaim can be by rate, this should be deprecated")]
        [Column(nameof(VatClaimRate))]
        [DataMember]
        public decimal? VatClaimRate { get; set; }

        [Column(nameof(VatClaimRatesStr))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string VatClaimRatesStr { get; set; }

        [Column(nameof(VatAccountsByRateStr))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string VatAccountsByRateStr { get; set; }

        [Column(nameof(ReimbursementRatesStr))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string ReimbursementRatesStr { get; set; }

        [Column(nameof(CostAccount))]
        [DataMember]
        public string CostAccount { get; set; }

        [Column(nameof(VatAccount))]
        [DataMember]
        public string VatAccount { get; set; }

        [Column(nameof(ExtraData))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string ExtraData { get; set; }

        [Column(nameof(ExternalId))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string ExternalId { get; set; }

        [Column(nameof(EntityName))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string EntityName { get; set; }

        /// <summary>
        /// Name of the category this one is linked to.
        /// </summary>
        [Column(nameof(Parent))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string Parent { get; set; }

        /// <summary>
        /// Whether the category is offered when the user adds a new expense (unset counts as yes).
        /// </summary>
        [Column(nameof(IsActiveAsDefault))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public bool? IsActiveAsDefault { get; set; }

        [Column(nameof(CreationDate))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public DateTime? CreationDate { get; set; }

        public bool GetIsActive()
        {
            return IsActive == true;
        }

        /// <summary>
        /// A category whose default flag was never set counts as active as default.
        /// </summary>
        public bool GetIsActiveAsDefault()
        {
            return IsActiveAsDefault ?? true;
        }

        public CategoryUseType GetCategoryUseType()
        {
            return CategoryUseType;
        }

        /// <summary>
        /// The claim rate given for this VAT rate in the accounts by rate, else the category's
        /// single claim rate (100 when unset).
        /// </summary>
        public decimal GetVatClaimRate(decimal vatRate)
        {
            var vatAccount = this.GetListOfAccountsByRate()?.FirstOrDefault(account => account.VatRate == vatRate && account.VatClaimRate.HasValue);
#pragma warning disable CS0618
            return vatAccount?.VatClaimRate ?? CategoriesHelper.GetVatClaimRate(VatClaimRate);
#pragma warning restore CS0618
        }

        /// <summary>
        /// The account given for this VAT rate in the accounts by rate, else the category's VAT account.
        /// </summary>
        public string GetVatAccount(decimal vatRate)
        {
            var vatAccount = this.GetListOfAccountsByRate()?.FirstOrDefault(account => account.VatRate == vatRate);
            return vatAccount != null && !string.IsNullOrEmpty(vatAccount.Account) ? vatAccount.Account : VatAccount;
        }

        public CategoryExtraData GetExtraData()
        {
            return CategoriesHelper.GetExtraData(ExtraData);
        }

        /// <summary>
        /// The value stored under this key in the extra data (key case ignored); empty when absent or unreadable.
        /// </summary>
        public string GetExtraDataByKey(string key)
        {
            return CategoriesHelper.GetCategoryExtraDataByKey(key, ExtraData);
        }

        public decimal GetFullUnits(decimal? invoiceUnits, int guestsCount)
        {
            return InvoicesHelpersExtenstions.GetFullUnits(this, invoiceUnits, guestsCount);
        }

        /// <summary>
        /// The entered units when this category counts units, else 1.
        /// </summary>
        public decimal GetUnits(decimal? units)
        {
            return this.HasUnits() && units.HasValue && units.Value > 0 ? units.Value : 1;
        }

        public bool IsExpenseReportMileageRefund()
        {
            return this.IsMileage() && CategoryUseType == CategoryUseType.Invoices;
        }

        public FieldStateEnum GetCategoryFieldState(Dictionary<string, string> companySettings, string fieldKey, string countryCode, string accountingCountryCode)
        {
            return Bratera.Helpers.SettingsHelpers.GetCategoryFieldState(this, companySettings, fieldKey, countryCode, accountingCountryCode);
        }
    }
}
