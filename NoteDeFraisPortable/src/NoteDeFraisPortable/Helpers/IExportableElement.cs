/*
 * Defines one interface that merges sixteen base interfaces and adds what an implementing element
 * exposes: read-only amounts in several currency variants, four settable advance deductions, ids
 * (most followed by a property of the linked type), owner and merchant fields, and methods that
 * return HT values, VAT objects, VAT claim values and units. Code written against it reads stored
 * data and derived figures the same way whatever the concrete class is.
 */
using Bratera.Service.Common;
using System;
using System.Collections.Generic;
using Bratera.Common.Taxes;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.PerDiem;
using NoteDeFraisPortable.Model.Service;
using Bratera.Service.Common.Model.Mileages;

namespace NoteDeFraisPortable.Helpers
{
    /// <summary>
    /// A member redeclared here that a base interface also declares hides the base one for callers
    /// typed as IExportableElement; a single public member on the class satisfies both.
    /// </summary>
    public interface IExportableElement : IWithCategoryId, IInvoiceBase, IInvoiceBaseWithoutRawData, IInvoiceLinks, IWithSyncState, IWithId, IPersistentObject, IWithName, IWithVAT, IWithCurrency, IWithSubStatus, IWithCustomFieldsBase, IWithMissionId, IWithIsMileage, IWithIsAdvance, IWithIsPerdiem
    {
        ExportableElementGroupeType ExportableElementType { get; }

        string Name { get; set; }
        string Description { get; set; }

        /// <summary>
        /// Amount members return decimal? and expose no setter here; adding a null decimal? to a
        /// number yields null, so a sum over several elements becomes null if any amount is null.
        /// </summary>
        decimal? Value { get; }

        decimal? ValueInCurrency { get; }
        decimal? ValueInLocalCurrency { get; }

        decimal? ValueToReimburse { get; }

        decimal? ValueToReimburseComputed { get; }

        /// <summary>
        /// Unlike the amounts above, the four advance-deduction amounts have setters, so code
        /// outside the element can assign them.
        /// </summary>
        decimal? DeductedValueFromAdvanceInLocalCurrency { get; set; }
        decimal? DeductedValueFromAdvanceInCurrency { get; set; }
        decimal? DeductedValueFromAdvance { get; set; }
        decimal? DeductedValueFromAdvanceInInvoiceCurrency { get; set; }
        /// <summary>
        /// Defaults such as doRound = true come from this interface for any call made through an
        /// IExportableElement reference, whatever defaults the implementing class declares.
        /// </summary>
        decimal GetValueToReimburseInInvoiceCurrency(string toCurrency, bool doRound = true);
        /// <summary>
        /// GetValueHT alone returns decimal? and takes no target currency; its currency-specific
        /// variants below return plain decimal.
        /// </summary>
        decimal? GetValueHT(Dictionary<string, string> companySettings = null);
        decimal GetValueHTInCurrency(string companyCurrency, Dictionary<string, string> companySettings = null, bool doRound = true);
        decimal GetValueHTInLocalCurrency(string toCurrency, Dictionary<string, string> companySettings = null, bool doRound = true);
        decimal GetValueHTToReimburseInInvoiceCurrency(string toCurrency, Dictionary<string, string> companySettings = null, bool doRound = true);
        decimal GetValueHTToReimburseInCurrency(string toCurrency, Dictionary<string, string> companySettings = null, bool doRound = true);
        decimal GetValueHTToReimburseInLocalCurrency(string toCurrency, Dictionary<string, string> companySettings = null, bool doRound = true);

        /// <summary>
        /// This overload takes a raw vatValue with an explicit claimRate and a rate string; named
        /// arguments must use the spelling includeReiumbursementRate as declared.
        /// </summary>
        decimal GetVatClaimValue(string accountingCountryCode, string currency, decimal vatValue, decimal? claimRate, string vatClaimRatesStr, DateTime? dateInvoice, bool doRound = true, bool includeReiumbursementRate = true, bool isRecoverable = false);

        /// <summary>
        /// Passing a VAT object as the fourth argument selects this overload, while a decimal
        /// together with an ICategorySettings selects the next one.
        /// </summary>
        decimal GetVatClaimValue(string accountingCountryCode, string currency, VAT vat, ICategorySettings category, DateTime? dateInvoice, decimal? overrideClaimRate = null);

        /// <summary>
        /// Only this overload has isPurchaseContext; its flags default to false except
        /// includeReiumbursementRate, which defaults to true.
        /// </summary>
        decimal GetVatClaimValue(string accountingCountryCode, string currency, decimal vatValue, ICategorySettings category, DateTime? dateInvoice, decimal? overrideClaimRate = null, bool isPurchaseContext = false, bool includeReiumbursementRate = true, bool isRecoverable = false);

        /// <summary>
        /// Id and Mission_Id are non-nullable Guids, whereas the other link ids are Guid? and may
        /// be null.
        /// </summary>
        Guid Id { get; }
        
        Guid? Manager_Id { get; }
        
        Guid? User_Id { get; }
        
        Guid? Project_Id { get; }

        Project Project { get; }
        
        Guid? Category_Id { get; }

        Category Category { get; }
        
        Guid Mission_Id { get; }

        ExtendedMission Mission { get; }

        Guid? PaymentInstrument_Id { get; }

        PaymentInstrument PaymentInstrument { get; }

        Guid? Vehicle_Id { get; }

        Vehicle Vehicle { get; }

        Guid? Supplier_Id { get; }

        SupplierInDb Supplier { get; }

        Guid OwnerId { get; set; }

        DateTime DateCreation { get; set; }
        DateTime? DateInvoice { get; set; }
        /// <summary>
        /// The UTC offset is a separate double?, so it can be null even when DateInvoice holds a
        /// value.
        /// </summary>
        double? DateUtcOffset { get; set; }

        /// <summary>
        /// Both lists are settable, so a caller can swap the whole list as well as change its
        /// items.
        /// </summary>
        List<BrokenRule> BrokenRules { get; set; }

        List<DuplicatedInvoiceDetails> Duplicates { get; set; }

        void SetCoworkers(List<Guest> coworkers);

        string VATStr { get; }

        string CoworkersStr { get; }

        string StateStr { get; }

        string Currency { get; set; }

        string OwnerFullName { get; set; }

        string OwnerFirstName { get; set; }
        string OwnerLastName { get; set; }
        string OwnerPayId { get; set; }
        string OwnerPayId2 { get; set; }
        string OwnerPayId3 { get; set; }
        string OwnerPayId4 { get; set; }
        string OwnerPayId5 { get; set; }
        string OwnerPayId6 { get; set; }
        string OwnerLocalCountry { get; set; }
        string OwnerLocalCurrency { get; set; }
        Guid? OwnerIKRatesId { get; set; }
        UserType OwnerUserType { get; set; }
        Guid? Reviewer_Id { get; set; }

        UserState UserState { get; set; }

        bool IsOwnerManager { get; set; }

        string CategoryExtraDataStr { get; set; }

        string MerchantCountry { get; set; }

        string MerchantName { get; set; }

        string MerchantVatNumber { get; set; }

        string MerchantInvoiceId { get; set; }

        string MerchantCity { get; set; }

        string MerchantZipCode { get; set; }

        string MerchantAddress { get; set; }
        int GuestsCount { get; }

        decimal? OcrValue { get; set; }
        string FileType { get; set; }

        InvoiceUseType? UseType { get; set; }

        InvoiceSource? Source { get; set; }

        DateTime? SubscriptionStartDate { get; set; }

        DateTime? SubscriptionEndDate { get; set; }

        HistoryAttributes LogInvoiceAttributes { get; set; }

        /// <summary>
        /// Getter-only dictionaries stop callers replacing the reference through this interface but
        /// not editing its entries; OwnerConfigurationSettings can also be replaced.
        /// </summary>
        Dictionary<string, string> OwnerValidationSettings { get; }
        Dictionary<string, string> OwnerConfigurationSettings { get; set; }
        Dictionary<string, string> CompanySubsidiaryConfigSettings { get; }

        bool IsMileage { get; }

        bool HasPhotoAndIsImage();

        bool GetIsAdvance();

        bool GetIsTransaction();

        bool? ToReimburse { get; }

        bool? IsBillable { get; }

        int? InvoiceIdShort { get; set; }

        decimal FullUnits { get; }

        decimal? ReimbursementRate { get; }

        bool IsFlatRateNotReached(decimal? invoiceValueInCurrency, decimal? invoiceValueToReimburse);

        bool HasPhoto { get; }

        MileageExpenses GetMileageExpenses();

        PerDiemExpenses GetPerDiemExpenses();

        VAT GetVATInCurrency(string companyCurrency, bool doRound = true);

        VAT GetVATInLocalCurrency(string ownerCurrency, string companyCurrency, bool doRound = true);

        VAT GetVATToReimburse(bool doRound = true);

        VAT GetVATIncurrencyToReimburse(string companyCurrency, bool doRound = true);

        VAT GetVATInLocalCurrencyToReimburse(string ownerCurrency, string companyCurrency, bool doRound = true);

        decimal GetVATValueInLocalCurrency(string userLocalCurrency);

        decimal GetTipsValue(VAT vat);

        decimal GetVATValueInCurrency(string companyCurrency, bool doRound = true);

        decimal GetUnits();

        T GetCategoryExtraData<T>();

        int AttachedFilesCount { get; }
    }
}
