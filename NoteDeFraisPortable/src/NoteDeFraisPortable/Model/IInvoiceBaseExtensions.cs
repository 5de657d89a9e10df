/*
 * Extension helpers over invoice-like elements that resolve nullable fields to defaults, compute
 * amounts to reimburse, classify use types and copy elements into other shapes. Nullable flags
 * fall back to the two constants (reimbursable yes, billable no), and a null UseType falls back to
 * Invoice, so most predicates here go through GetIsToReimburse or GetUseType. The amount helpers
 * chain together: GetValueToReimburse feeds the local-currency and rate calculations, and
 * ComputeValueToReimburse applies a percentage rate. The methods ending in
 * WithDeductedValueSubstraction then pass the result through one private step that subtracts a
 * deduction, clamps at zero and rounds. The date getters apply DateUtcOffset and write its default
 * back onto the element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Bratera.Service.Common;
using Bratera.Service.Common.Model.Mileages;
using NoteDeFraisPortable.Helpers;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Common.Taxes;
using Newtonsoft.Json;
using Bratera.Foundations.ExchangeRates;
using Bratera.Foundations.ImageToolKit;
using Bratera.Foundations.Globalization;

namespace NoteDeFraisPortable.Model
{
    public static class IInvoiceBaseExtensions
    {
        public const bool ToReimburseDefault = true;
        public const bool IsBillableDefault = false;

        public static bool GetIsToReimburse(this IInvoiceBaseWithoutRawData invoice)
        {
            return invoice.ToReimburse ?? ToReimburseDefault;
        }

        /// <summary>
        /// True when the element is explicitly not reimbursable or is a purchase. A null
        /// ToReimburse on a non-purchase gives false.
        /// </summary>
        public static bool GetIsNotToReimburseOrPurchase(this IInvoiceBaseWithoutRawData invoice)
        {
            return !(invoice.ToReimburse ?? ToReimburseDefault) || IsPurchaseUseType(invoice);
        }

        public static List<Guest> GetGuests(this IInvoiceBaseWithoutRawData invoice, bool orderByName = true, bool doUpdateNames = false)
        {
            return InvoicesHelpersExtenstions.GetGuestsFromCoworkersStr(invoice.CoworkersStr, orderByName, doUpdateNames);
        }
        /// <summary>
        /// Returns an empty string, never null, for a blank key, for missing or empty settings, or
        /// for an absent key. Callers therefore cannot tell an empty stored value from a missing
        /// one.
        /// </summary>
        public static string GetOwnerConfigurationSettingsByName(this IExportableElement invoice, string key)
        {
            if (!string.IsNullOrWhiteSpace(key))
            {
                if (!invoice.OwnerConfigurationSettings.IsNullOrEmpty() && invoice.OwnerConfigurationSettings.TryGetValue(key, out string val))
                    return val;
            }

            return string.Empty;
        }
        /// <summary>
        /// Rebuilds the owner as a UserAndLogin from the Owner* fields flattened onto the element.
        /// The company id comes from the caller, not from the element.
        /// </summary>
        public static UserAndLogin GetOwner<T>(this T exportableElement, Guid companyId)
            where T : class, IExportableElement, new()
        {
            UserAndLogin user = new UserAndLogin();

            user.Id = exportableElement.OwnerId;
            user.FirstName = exportableElement.OwnerFirstName;
            user.LastName = exportableElement.OwnerLastName;
            user.Manager_Id = exportableElement.Manager_Id;
            user.UserType = exportableElement.OwnerUserType;
            user.PayId = exportableElement.OwnerPayId;
            user.PayId2 = exportableElement.OwnerPayId2;
            user.PayId3 = exportableElement.OwnerPayId3;
            user.PayId4 = exportableElement.OwnerPayId4;
            user.PayId5 = exportableElement.OwnerPayId5;
            user.PayId6 = exportableElement.OwnerPayId6;
            user.LocalCountry = exportableElement.OwnerLocalCountry;
            user.LocalCurrency = exportableElement.OwnerLocalCurrency;
            // The settings dictionary is turned back into JSON text. Null or empty settings become
            // an empty string.
            user.ConfigurationSettingsStr = !exportableElement.OwnerConfigurationSettings.IsNullOrEmpty()
                                                  ? JsonConvert.SerializeObject(exportableElement.OwnerConfigurationSettings)
                                                  : string.Empty;
            user.Reviewer_Id = exportableElement.Reviewer_Id;
            user.UserState = exportableElement.UserState;
            user.Company_Id = companyId;
            user.IKRates_Id = exportableElement.OwnerIKRatesId;

            return user;
        }

        /// <summary>
        /// Copies, by reflection, every readable and writable property of T that has a property of
        /// the same name on V, except the one named ExtendedInvoice.
        /// </summary>
        public static T GetInvoice<T, V>(this V invoice)
            where T : class, new()
            where V : class, NoteDeFraisPortable.Helpers.IExportableElement, new()
        {
            T invoiceResult;
            var propertiesDestination = typeof(T).GetRuntimeProperties();
            var propertiesSource = typeof(V).GetRuntimeProperties();
            var propertiesSourceDico = propertiesSource.ToDictionary(p => p.Name, p => p);
            // When T exposes an ExtendedInvoice or ExtendedBooking property and V is that extended
            // type or derives from it, the result starts as an ExportableElement built for the
            // matching group type instead of new T().
            if (propertiesDestination.Any(i => i.Name.Equals(nameof(ExtendedInvoice))) && typeof(ExtendedInvoice).IsAssignableFrom(typeof(V)))
            {
                invoiceResult = new ExportableElement(ExportableElementGroupeType.InvoiceUseType) as T;
            }
            else if (propertiesDestination.Any(i => i.Name.Equals(nameof(ExtendedBooking))) && typeof(ExtendedBooking).IsAssignableFrom(typeof(V)))
            {
                invoiceResult = new ExportableElement(ExportableElementGroupeType.BookingUseType) as T;
            }
            else
            {
                invoiceResult = new T();
            }

            // Values are assigned as-is, so reference-typed properties end up shared between the
            // source and the result.
            foreach (var property in propertiesDestination)
            {
                if (property.CanRead && property.CanWrite
                    && propertiesSourceDico.TryGetValue(property.Name, out var propSource)
                    && !property.Name.Equals(nameof(ExtendedInvoice))
                    )
                {
                    property.SetValue(invoiceResult, propSource.GetValue(invoice));
                }
            }

            return invoiceResult;
        }

        /// <summary>
        /// Builds a separate Invoice holding the element's fields for history. UseType is
        /// normalised so that null becomes Invoice, and both image-feature strings are set to null
        /// so they are not carried over.
        /// </summary>
        public static Invoice GetInvoiceForHistory(this IInvoiceBaseWithoutRawData invoice)
        {
            return new Invoice
            {
                Category_Id = invoice.Category_Id,
                Currency = invoice.Currency,
                DateCreation = invoice.DateCreation,
                DateInvoice = invoice.DateInvoice,
                DateUtcOffset = invoice.DateUtcOffset,
                SyncVersion = invoice.SyncVersion,
                CreationVersion = invoice.CreationVersion,
                Description = invoice.Description,
                HasPhoto = invoice.HasPhoto,
                Id = invoice.Id,
                Source = invoice.Source,
                PhotoSource = invoice.PhotoSource,
                IsFromEmail = invoice.IsFromEmail,
                HasEmailAttachement = invoice.HasEmailAttachement,
                MerchantAddress = invoice.MerchantAddress,
                MerchantCity = invoice.MerchantCity,
                MerchantCountry = invoice.MerchantCountry,
                MerchantInvoiceId = invoice.MerchantInvoiceId,
                MerchantName = invoice.MerchantName,
                MerchantZipCode = invoice.MerchantZipCode,
                MerchantVatNumber = invoice.MerchantVatNumber,
                Mission_Id = invoice.Mission_Id,
                Name = invoice.Name,
                PaymentInstrument_Id = invoice.PaymentInstrument_Id,
                PhotoVersion = invoice.PhotoVersion,
                SyncState = invoice.SyncState,
                Units = invoice.Units,
                Value = invoice.Value,
                ValueToReimburse = invoice.ValueToReimburse,
                ValueToReimburseComputed = invoice.ValueToReimburseComputed,
                ReimbursementRate = invoice.ReimbursementRate,
                ValueInCurrency = invoice.ValueInCurrency,
                ValueInLocalCurrency = invoice.ValueInLocalCurrency,
                Vehicle_Id = invoice.Vehicle_Id,
                State = invoice.State,
                VATAvgRate = invoice.VATAvgRate,
                VATStr = invoice.VATStr,
                CategoryExtraDataStr = invoice.CategoryExtraDataStr,
                FileType = invoice.FileType,
                AttachedFilesCount = invoice.AttachedFilesCount,
                CoworkersStr = invoice.CoworkersStr,
                CustomFieldsStr = invoice.CustomFieldsStr,
                Project_Id = invoice.Project_Id,
                ToReimburse = invoice.ToReimburse,
                IsBillable = invoice.IsBillable,
                InvoiceSource_Id = invoice.InvoiceSource_Id,
                CreditSource_Id = invoice.CreditSource_Id,
                DefaultRate = invoice.DefaultRate,
                UseType = invoice.GetUseType(),
                SignatureInfoStr = invoice.SignatureInfoStr,
                UploadedFileId = invoice.UploadedFileId,
                SubStatus = invoice.SubStatus,
                ImageFeaturesInfoStr = null,
                ImageFeaturesStr = null
            };
        }


        #region Value
        /// <summary>
        /// A credit is any element whose Value is negative; a null element or a null Value is not a
        /// credit. Example: Value -15 gives true, 0 gives false.
        /// </summary>
        public static bool GetIsCredit(this IInvoiceBaseWithoutRawData invoice)
        {
            return invoice?.Value != null && invoice.Value.Value < decimal.Zero;
        }

        public static bool GetIsBillable(this IInvoiceBaseWithoutRawData invoice)
        {
            return invoice.IsBillable ?? IsBillableDefault;
        }

        /// <summary>
        /// When the element is reimbursable, returns the stored ValueToReimburse, falling back to
        /// ValueInCurrency; otherwise returns 0. Example: ToReimburse false with ValueInCurrency 40
        /// gives 0; ToReimburse null with ValueToReimburse null and ValueInCurrency 40 gives 40.
        /// The result is still null when both amounts are null.
        /// </summary>
        public static decimal? GetValueToReimburse(this IInvoiceBaseWithoutRawData invoice)
        {
            return GetIsToReimburse(invoice) ? (invoice.ValueToReimburse ?? invoice.ValueInCurrency) : decimal.Zero;
        }
        /// <summary>
        /// A stored ValueToReimburseComputed takes priority. Only when it is null is the amount
        /// recomputed from the rate through ComputeValueToReimburse.
        /// </summary>
        public static decimal? GetValueToReimburseComputed(this IInvoiceBaseWithoutRawData invoice, bool hasReimbursementRates, string userCurrency)
        {
            return GetIsToReimburse(invoice) ? (invoice.ValueToReimburseComputed ?? invoice.ComputeValueToReimburse(hasReimbursementRates, userCurrency)) : decimal.Zero;
        }

        /// <summary>
        /// Overwrites ValueToReimburse with the full ValueInCurrency, or with 0 when the element is
        /// not reimbursable, discarding any partial amount stored before.
        /// </summary>
        public static void SetValueToReimburse(this IInvoiceBaseWithoutRawData invoice)
        {
            invoice.ValueToReimburse = GetIsToReimburse(invoice) ? invoice.ValueInCurrency : decimal.Zero;
        }

        /// <summary>
        /// Scales the local-currency amount by the reimbursed share of the currency amount.
        /// Example: ValueInLocalCurrency 90, ValueInCurrency 100 and ValueToReimburse 50 give 90 ×
        /// 50 / 100 = 45. A null or zero ValueInCurrency returns 0 before dividing, and a null
        /// ValueInLocalCurrency counts as 0.
        /// </summary>
        public static decimal GetValueToReimburseInLocalCurrency(this IInvoiceBaseWithoutRawData invoice)
        {
            if (invoice.ValueInCurrency == null || invoice.ValueInCurrency == 0)
                return decimal.Zero;
            return invoice.ValueInLocalCurrency.GetValueOrDefault() * (invoice.ValueToReimburse ?? invoice.GetValueToReimburse().Value) / invoice.ValueInCurrency.Value;
        }

        /// <summary>
        /// Ratio of the amount to reimburse over ValueInCurrency. Example: 30 of 120 gives 0.25. A
        /// non-reimbursable element gives 0 / ValueInCurrency = 0. A zero ValueInCurrency returns
        /// 0, and a null amount on either side returns 1.
        /// </summary>
        public static decimal GetReimbursmentRate(this IInvoiceBaseWithoutRawData invoice)
        {
            decimal? valueToReimburse = invoice.GetValueToReimburse();
            // An explicit zero on a reimbursable element returns 0 here even when ValueInCurrency
            // is null, a case that would otherwise fall through to 1.
            if (GetIsToReimburse(invoice) && valueToReimburse != null && valueToReimburse.Value == decimal.Zero)
                return decimal.Zero;
            if (valueToReimburse != null && invoice.ValueInCurrency != null)
            {
                if (invoice.ValueInCurrency.Value != decimal.Zero)
                    return valueToReimburse.Value / invoice.ValueInCurrency.Value;
                return decimal.Zero;
            }
            return decimal.One;
        }

        /// <summary>
        /// ReimbursementRate is a percentage. Example: a base of 200 with rate 80 gives 200 × 0.8 =
        /// 160, rounded to the currency's digit count. Without rates enabled, or with a null rate
        /// or base, the base is returned unrounded and may be null.
        /// </summary>
        public static decimal? ComputeValueToReimburse(this IInvoiceBaseWithoutRawData invoice, bool hasReimbursementRates, string currency)
        {
            if (GetIsToReimburse(invoice))
            {
                // The category extra data is read as mileage expenses. When it holds a
                // bike-mobility amount, that amount replaces ValueInCurrency as the base.
                MileageExpenses extraData = SerializationHelpers.FromSerializedString<MileageExpenses>(invoice.CategoryExtraDataStr, SerializationType.JsonDataContract);
                decimal? valueInCurrency = extraData?.BikeMobilityValueInCurrency ?? invoice.ValueInCurrency;
                if (hasReimbursementRates && valueInCurrency != null && invoice.ReimbursementRate != null)
                {
                    decimal valueRable = valueInCurrency.Value * (invoice.ReimbursementRate.Value / 100);
                    return Math.Round(valueRable, ViewModel.GetCurrencyDigitsCount(currency));
                }
                else
                {
                    return valueInCurrency;
                }
            }
            else
            {
                return decimal.Zero;
            }
        }

        #endregion

        #region UseType
        /// <summary>
        /// A null element and a null UseType both resolve to Invoice, so the use-type predicates
        /// below treat an unset use type as an ordinary invoice.
        /// </summary>
        public static InvoiceUseType GetUseType(this IInvoiceBaseWithoutRawData invoice)
        {
            return invoice == null ? InvoiceUseType.Invoice : invoice.UseType.GetUseType();
        }


        public static InvoiceUseType GetUseType(this InvoiceUseType? useType)
        {
            return useType ?? InvoiceUseType.Invoice;
        }

        public static bool IsInvoiceUseType(this IInvoiceBaseWithoutRawData invoice)
        {
            return invoice.GetUseType() == InvoiceUseType.Invoice;
        }

        /// <summary>
        /// A restitution is an advance with a negative Value. Value is only read once the use type
        /// is Advance, and it must be set in that case.
        /// </summary>
        public static bool IsRestitution(this IInvoiceBase invoice)
        {
            return invoice.GetUseType() == InvoiceUseType.Advance && invoice.Value.Value < decimal.Zero;
        }

        public static bool IsPurchaseUseType(this IInvoiceBaseWithoutRawData invoice)
        {
            return invoice.GetUseType() == InvoiceUseType.Purchase;
        }

        public static bool IsSubscriptionUseType(this IInvoiceBaseWithoutRawData invoice)
        {
            return invoice.GetUseType() == InvoiceUseType.Subscription;
        }

        public static bool IsMissionOrderUseType(this IInvoiceBaseWithoutRawData invoice)
        {
            return invoice.GetUseType() == InvoiceUseType.MissionOrder;
        }

        /// <summary>
        /// All three conditions must hold: purchase use type, partner mission state and default
        /// mission type.
        /// </summary>
        public static bool IsPurchaseForPartner(this IInvoiceBaseWithoutRawData invoice, MissionState missionState, MissionType missionType)
        {
            return invoice.IsPurchaseUseType() && missionState == MissionState.Partner && missionType == MissionType.Default;
        }

        /// <summary>
        /// Returns false for a null element. Only negative-valued elements of the Invoice use type
        /// qualify, not advances or purchases.
        /// </summary>
        public static bool IsInvoiceAndCredit(this IInvoiceBase invoice)
        {
            return invoice != null && invoice.IsInvoiceUseType() && invoice.GetIsCredit();
        }
        #endregion UseType

        /// <summary>
        /// Sets ValueInCurrency from the first branch that applies, then rounds it to Currency's
        /// digits. A conversion rate multiplies ValueInLocalCurrency (1.1 × 100 = 110) and also
        /// stores defaultRate rounded to 3 decimals. Otherwise a currency change with no
        /// DefaultRate takes newValueInCurrency. Failing that, the existing ValueInCurrency is
        /// kept, then Value, then 0.
        /// </summary>
        public static void SetValueInCurrencyAndDefaultRate(this IInvoiceBaseWithoutRawData invoice, decimal? conversionRateFromLocalToCompanyCurrency, decimal? defaultRate, bool isCurrencyChanged, decimal? newValueInCurrency)
        {
            decimal? value;
            if (conversionRateFromLocalToCompanyCurrency.HasValue)
            {
                // This branch requires ValueInLocalCurrency to be set.
                value = conversionRateFromLocalToCompanyCurrency.GetValueOrDefault() * invoice.ValueInLocalCurrency.Value;
                if (defaultRate.HasValue)
                    invoice.DefaultRate = Math.Round(defaultRate.Value, 3);
            }
            else
            {
                if (isCurrencyChanged && invoice.DefaultRate == null)
                    value = newValueInCurrency.Value;
                else
                {
                    if (invoice.ValueInCurrency != null)
                    {
                        value = invoice.ValueInCurrency.Value;
                    }
                    else
                    {
                        value = invoice.Value != null ? invoice.Value.Value : decimal.Zero;
                    }
                }
            }

            invoice.ValueInCurrency = InvoicesHelpersExtenstions.GetRoundedValueFromCurrency(value.Value, invoice.Currency);
        }

        /// <summary>
        /// Prefers the invoice date with the offset applied and falls back to the creation date.
        /// Both calls may write the default DateUtcOffset onto the element.
        /// </summary>
        public static DateTime GetDateInvoiceOrDateCreation(this IInvoiceBaseWithoutRawData invoice)
        {
            return invoice.GetDateInvoice() ?? invoice.GetDateCreation();
        }

        /// <summary>
        /// Makes the same choice on the raw stored dates, with no offset and no write to
        /// DateUtcOffset.
        /// </summary>
        public static DateTime GetDateInvoiceOrDateCreationWithoutOffset(this IInvoiceBaseWithoutRawData invoice)
        {
            return invoice.DateInvoice.HasValue ? invoice.DateInvoice.Value : invoice.DateCreation;
        }

        public static DateTime? GetDateInvoice(this IWithCurrency invoice)
        {
            return invoice.GetDateWithOffset(invoice.DateInvoice);
        }

        public static DateTime GetDateCreation(this IInvoiceBaseWithoutRawData invoice)
        {
            // Falls back to the raw creation date when applying the offset yields null.
            return invoice.GetDateWithOffset(invoice.DateCreation) ?? invoice.DateCreation;
        }

        public static int GetInvoiceIdShortOrDefault(this IInvoiceBaseWithoutRawData invoice)
        {
            return (invoice.InvoiceIdShort.GetValueOrDefault());
        }

        public static DateTime? GetDateWithOffset(this IWithCurrency invoice, DateTime? date)
        {
            // A null DateUtcOffset is replaced by 2 on the element itself before the offset is
            // applied, so calling any date getter here changes the element.
            invoice.DateUtcOffset = invoice.DateUtcOffset ?? 2d;
            return date.GetDateWithOffset(invoice.DateUtcOffset);
        }

        public static DateTime? GetSubscriptionStartDate(this IInvoiceBaseWithoutRawData invoice)
        {
            return invoice.GetDateWithOffset(invoice.SubscriptionStartDate);
        }

        /// <summary>
        /// Starts from the stored or full amount to reimburse (null counts as 0), then applies the
        /// shared deduction step, rounding in companyCurrency.
        /// </summary>
        public static decimal GetValueToReimburseInCurrencyWithDeductedValueSubstraction(this IInvoiceBase invoice, decimal? deductedValueFromElementInCurrency, string companyCurrency = null)
        {
            decimal valueToReimburse = invoice.GetValueToReimburse() ?? decimal.Zero;
            return invoice.SubtractDeductedValueFromValueToReimburseIfNeeded(valueToReimburse, deductedValueFromElementInCurrency, companyCurrency);
        }

        /// <summary>
        /// Reads the receipt flag from the image-features dictionary, preferring the
        /// IsReceipt_FromUI key over IsReceipt. Returns null when the string is blank or neither
        /// key exists. A value that does not parse as a boolean gives false, because the TryParse
        /// result is ignored.
        /// </summary>
        public static bool? GetExpenseType(this IInvoiceBase invoice)
        {
            if (!string.IsNullOrWhiteSpace(invoice.ImageFeaturesStr))
            {
                Dictionary<string, string> imageFeatures = SerializationHelpers.FromSerializedString<Dictionary<string, string>>(invoice.ImageFeaturesStr, SerializationType.JsonDataContract);
                if (imageFeatures.TryGetValue("IsReceipt_FromUI", out string isReceiptStr)
                    || imageFeatures.TryGetValue("IsReceipt", out isReceiptStr))
                {
                    bool.TryParse(isReceiptStr.ToLowerInvariant(), out bool isReceipt);
                    return isReceipt;
                }
            }

            return null;
        }

        /// <summary>
        /// Starts from 0 when the element is not reimbursable, otherwise from the scaled local
        /// amount, then applies the deduction step, rounding in userCurrency.
        /// </summary>
        public static decimal GetValueToReimburseInLocalCurrencyWithDeductedValueSubstraction(this IInvoiceBase invoice, decimal? deductedValueFromElementInLocalCurrency, string userCurrency)
        {
            decimal valueToReimburseInLocalCurrency = invoice.GetIsToReimburse() ? invoice.GetValueToReimburseInLocalCurrency() : decimal.Zero;
            return invoice.SubtractDeductedValueFromValueToReimburseIfNeeded(valueToReimburseInLocalCurrency, deductedValueFromElementInLocalCurrency, userCurrency);
        }

        /// <summary>
        /// Works in the invoice's own currency as Value times the reimbursement rate. Example:
        /// Value 120 at rate 0.5 gives 60, minus any deduction, rounded to invoice.Currency. A null
        /// Value counts as 0.
        /// </summary>
        public static decimal GetValueToReimburseInInvoiceCurrencyWithDeductedValueSubstraction(this IInvoiceBase invoice, decimal? deductedValueFromAdvanceInInvoiceCurrency)
        {
            decimal valueReimbursable = invoice.Value.GetValueOrDefault() * (invoice.GetIsToReimburse() ? invoice.GetReimbursmentRate() : decimal.Zero);
            return invoice.SubtractDeductedValueFromValueToReimburseIfNeeded(valueReimbursable, deductedValueFromAdvanceInInvoiceCurrency, invoice.Currency);
        }

        public static decimal? GetValueToReimburseComputedInCurrencyWithDeductedValueSubstraction(this IInvoiceBase invoice, decimal? deductedValueFromElementInCurrency, string companyCurrency, bool hasReimbursementRates)
        {
            // Uses the stored computed amount first, otherwise the percentage-based recomputation.
            // Non-reimbursable elements start from 0, which the deduction step leaves unchanged.
            decimal valueToReimburseComputed = invoice.GetIsToReimburse() ? (invoice.ValueToReimburseComputed ?? invoice.ComputeValueToReimburse(hasReimbursementRates, companyCurrency).Value) : decimal.Zero;
            return invoice.SubtractDeductedValueFromValueToReimburseIfNeeded(valueToReimburseComputed, deductedValueFromElementInCurrency, companyCurrency);
        }

        /// <summary>
        /// Only elements of the Invoice use type with a nonzero amount and a nonzero deduction are
        /// adjusted. The deduction is subtracted, the result is clamped at 0 and then rounded.
        /// Example: 80 − 30 gives 50, while 80 − 100 gives 0. Every other amount is returned
        /// unrounded.
        /// </summary>
        private static decimal SubtractDeductedValueFromValueToReimburseIfNeeded(this IInvoiceBase invoice, decimal valueToReimburse, decimal? deductedValue, string currencyForRound)
        {
            if (invoice.IsInvoiceUseType() && valueToReimburse != decimal.Zero && !deductedValue.IsNullOrZero())
            {
                valueToReimburse -= deductedValue.Value;
                valueToReimburse = valueToReimburse > decimal.Zero ? valueToReimburse : decimal.Zero;
                valueToReimburse = InvoicesHelpersExtenstions.GetRoundedValueFromCurrency(valueToReimburse, currencyForRound);
            }

            return valueToReimburse;
        }
    }
}
