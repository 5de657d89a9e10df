/*
 * Validation and change-detection helpers for expense invoices, mileage expenses, vehicles, custom
 * fields and user settings, kept in the shared view model so they can read the current user,
 * company settings and custom field definitions. Most checks report through a ValidationResult or
 * a bool, and return null or success when the input passes. The reimbursable-amount path first
 * decides whether anything is reimbursable, then caps the value through rule or category-rate
 * budgets and converts it to the company currency when needed. Saving user settings validates
 * locally, requires a network connection, then calls the service and stores the returned user for
 * offline login.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Bratera.Service;
using Bratera.Service.Client;
using Bratera.Device;
using Bratera.Helpers;
using Bratera.Service.Common.Model;
using Bratera.Foundations.DotNetExtensions;
using Acr.UserDialogs;
using Bratera.Foundations.Globalization;
using NoteDeFraisPortable.Helpers;
using Newtonsoft.Json;
using Bratera.Common.Taxes;
using NoteDeFraisPortable.Model;
using Newtonsoft.Json.Linq;
using static NoteDeFraisPortable.Helpers.SerializationHelpers;
using static Bratera.Helpers.PerDiemHelpers;
using LumenWorks.Framework.IO.Csv;
using NoteDeFraisPortable.Extensions;
using Bratera.Foundations.Serialization;
using System.Security.Cryptography;
using NoteDeFraisPortable.Device;
using Bratera.Service.Common;
using NoteDeFraisPortable.WebService;

namespace NoteDeFraisPortable.Model
{
    public partial class ViewModel : BindableObject, IViewModel
    {
        /// <summary>
        /// Returns null when the date is acceptable, otherwise a failure result. Without an active
        /// future-expense policy that covers this use type, dates are allowed up to the end of
        /// tomorrow. Under such a policy the limit is MaxAllowedDurationInDays days past today, and
        /// a null limit means no limit.
        /// </summary>
        private ValidationResult GetExpenseInTheFutureSettingValidationResult(Invoice invoice, Category category, DateTime? dateInvoice, string errorTitle, DateTime? fakeNowFromUT, PerDiem.PerDiemExpenses perDiemExpenses)
        {
            var expensesInTheFutureSettings = Current.CompanySettings.GetExpensesInTheFutureConfigurations();
            var currentExpenseInFutureUseTypeEnum = invoice.GetInvoiceUseTypeAsExpenseInFutureUseTypeEnum(category);
            // fakeNowFromUT, when given, replaces the current time, so the day boundaries below
            // can be pinned to a chosen instant.
            var now = (fakeNowFromUT ?? DateTime.Now);
            // max is the last second of tomorrow and min the last second of today: for now at
            // 14:00 on day D, max is D+1 23:59:59 and min is D 23:59:59, so min.Date is day D.
            var max = now.Date.AddDays(2).AddSeconds(-1);
            var min = now.Date.AddDays(1).AddSeconds(-1);
            if (currentExpenseInFutureUseTypeEnum == ExpenseInFutureUseTypeEnum.Perdiem)
            {
                // For per diem, the checked date is the End of the last daily entry, so
                // perDiemExpenses must be non-null in this case.
                dateInvoice = perDiemExpenses.PerDiemDailyExpensesList.LastOrDefault().End;
            }
            if (expensesInTheFutureSettings == null || !expensesInTheFutureSettings.IsActive || currentExpenseInFutureUseTypeEnum == null || !expensesInTheFutureSettings.IsExpenseInFutureUseTypeIncluded(currentExpenseInFutureUseTypeEnum.Value))
            {
                // A null date passes, as under a policy.
                if (dateInvoice > max)
                {
                    return new ValidationResult(ValidationResultState.Failure, errorTitle, "exception.invoice.date.future", true);
                }
            }
            else
            {
                // The policy is active and covers this type but sets no day limit, so any future
                // date passes.
                if (expensesInTheFutureSettings.MaxAllowedDurationInDays == null)
                {
                    return null;
                }
                // Counts whole days from today to the invoice day; a null date gives a zero span.
                // For example, invoice on D+5 gives 5, which fails when the limit is 3 and passes
                // when it is 5.
                var diffBetweenAllowedAndSelectedDate = (dateInvoice?.Date - min.Date) ?? new TimeSpan();
                var diffBetweenAllowedDateAndSelectedInDays = Math.Floor(diffBetweenAllowedAndSelectedDate.TotalDays);
                if (diffBetweenAllowedDateAndSelectedInDays > expensesInTheFutureSettings.MaxAllowedDurationInDays)
                {
                    // The message key depends on whether this is per diem, and the shown date is
                    // today plus the allowed days, formatted in the user's culture.
                    var dateAndKeyWhenPerdiem = new
                    {
                        key = currentExpenseInFutureUseTypeEnum == ExpenseInFutureUseTypeEnum.Perdiem ? "perdiem.date.invalid" : "invoice.date.invalid",
                        date = now.AddDays(expensesInTheFutureSettings.MaxAllowedDurationInDays.Value).ToLocalizedShortDateString(User.GetCulture())
                    };
                    var errorResponse = Localization.GetLocalizedString(dateAndKeyWhenPerdiem.key, dateAndKeyWhenPerdiem.date);
                    return new ValidationResult(ValidationResultState.Failure, errorTitle, errorResponse);
                }
            }
            return null;
        }
        /// <summary>
        /// Routes the invoice to the update or insert path, passing dispatch through unchanged.
        /// </summary>
        private void PerformInvoiceAddOrUpdateOperation(bool shouldUpdate, Invoice invoice, Action<Action> dispatch)
        {
            if (shouldUpdate)
            {
                UpdateDBObject(invoice, dispatch);
            }
            else
            {
                AddDBObject(invoice, dispatch);
            }
        }
        /// <summary>
        /// Picks one of four localized notification keys from the mileage and update flags.
        /// </summary>
        private string GetAddOrUpdateMessage(bool isMileage, bool shouldUpdate)
        {
            if (shouldUpdate)
            {
                return isMileage ? Localization.GetLocalizedString("mileage.edit.notification") : Localization.GetLocalizedString("invoice.edit.notification");
            }
            else
            {
                return isMileage ? Localization.GetLocalizedString("mileage.create.notification") : Localization.GetLocalizedString("invoice.create.notification");
            }
        }
        /// <summary>
        /// Units are bad when missing, zero or negative, or above 99,999,999: 0 and 100,000,000 are
        /// rejected, 99,999,999 is accepted.
        /// </summary>
        private bool IsBadUnitsValue(decimal? units)
        {
            return (!units.HasValue || units <= 0) || units.Value > 99999999;
        }
        /// <summary>
        /// An invoice counts as validated only when the caller doesn't ask to stay in Ready and its
        /// state is not already Ready.
        /// </summary>
        private bool IsValidated(bool stayOnReadyState, InvoiceState invoiceState)
        {
            return !stayOnReadyState && invoiceState != InvoiceState.Ready;
        }
        /// <summary>
        /// A null rules result yields false, because its RuleType compares as null.
        /// </summary>
        private bool IsRuleFlatRateWithZeroBudget(RulesResult resultRules)
        {
            return resultRules?.RuleType == RuleType.ReimbursableByFlatRate && resultRules?.Budget == 0;
        }
        /// <summary>
        /// Returns 0 when the invoice is not to be reimbursed or is mileage without a reimbursable
        /// vehicle. Otherwise, in this order, it uses a failed ceiling or flat-rate rule, then the
        /// category reimbursement rate, then the converted value itself, and returns null only when
        /// that value can't be parsed.
        /// </summary>
        public async Task<decimal?> ApplyRulesAndGetInvoiceValueToReimburse(Invoice invoice, bool isToReimburse, RulesResult rulesResult, string convertedValue, decimal? reimbursementRate, Category category, string currency, string mileageOccurence, decimal? invoiceValueToReimburse, decimal? units = null, decimal? rate = null, bool? exceptionAsked = null, bool? isNewItem = null, Vehicle vehicle = null, List<Guest> invoiceCoworkers = null, string invoiceValue = null, DateTime? selectedDateTime = null)
        {
            // Non-mileage categories always pass this check; mileage passes only with a non-null
            // vehicle that the company settings treat as reimbursable.
            bool isReimbursableVehicleInMileageContextOrInvoiceContext = !category.IsMileage() || ((vehicle?.IsReimbursableVehicle(CompanySettings)) ?? false);
            if (isToReimburse && isReimbursableVehicleInMileageContextOrInvoiceContext)
            {
                if (rulesResult != null && !rulesResult.IsSuccess && RulesHelpers.isRuleTypeReimbursableByCeilingOrFlatRate(rulesResult.RuleType))
                {
                    // The rule budget caps the value, and the date used is the selected date,
                    // falling back to the invoice date.
                    var valueToReimburseWithRuleCurrency = await GetValueToReimburseForRules(convertedValue, rulesResult.Budget, units, invoiceValueToReimburse, rulesResult, category, rate, mileageOccurence, selectedDateTime ?? invoice.GetDateInvoice(), exceptionAsked, invoiceCoworkers);
                    // No capped value from the rules means nothing is reimbursed.
                    if (valueToReimburseWithRuleCurrency == null)
                    {
                        return 0;
                    }
                    // Item1 is the amount and Item2 its currency. Mileage amounts and amounts
                    // already in the user's currency (compared case-insensitively) are returned as
                    // is; others are converted to the company currency, treating a null amount as
                    // 0.
                    return category.IsMileage() || valueToReimburseWithRuleCurrency.Item2.Equals(User.Currency, StringComparison.OrdinalIgnoreCase) ? valueToReimburseWithRuleCurrency.Item1 : await this.TryConvertValueToReimburseInCompanyCurrency(valueToReimburseWithRuleCurrency.Item1 ?? 0, rulesResult, selectedDateTime ?? invoice.GetDateInvoice());
                }
                else if (category != null && this.ShouldShowReimbursementRates(category.ReimbursementRatesStr, isToReimburse) && reimbursementRate != null)
                {
                    // The category rate is applied first to get a budget, and that budget (0 if
                    // null) is then passed as the cap without a rules result.
                    var budgetValue = this.ApplyCategoryReimbursementRateAndGetInvoiceValueToReimburseAsDecimal(convertedValue, isToReimburse, reimbursementRate, category);
                    return (await GetValueToReimburseForRules(convertedValue, budgetValue ?? 0, units, null, null, category, rate, mileageOccurence, invoiceCoworkers: invoiceCoworkers)).Item1;
                }
                else if (this.TryParseDecimal(convertedValue, out decimal valueInCurrency))
                {
                    // No rule or rate applies, so the full converted value is reimbursable.
                    return valueInCurrency;
                }
                return null;
            }
            return 0;
        }
        /// <summary>
        /// Read-only vehicles that are inactive are never reported as modified. Power and distance
        /// are compared after integer parsing, so texts that parse to the same number count as
        /// unchanged, and a null vehicleType skips the type comparison.
        /// </summary>
        public bool IsVehicleModified(Vehicle vehicle, string name, ExtendedVehicleType vehicleType, string administrativePower, string distanceFilled)
        {
            if (vehicle.IsReadOnly && !vehicle.IsActive) return false;
            TryParseInt(administrativePower, out int a);
            TryParseInt(distanceFilled, out int b);
            return (StringsAreDifferent(vehicle.Name, name) || (null != vehicleType && vehicle.VehicleType != vehicleType.Value) || vehicle.AdministrativePower != a || vehicle.CreationYearKm != b);
        }
        /// <summary>
        /// The out result starts as success so it is always assigned. A name passes when it is not
        /// blank and has at most 50 characters; the key of the failure message depends on
        /// isFirstName.
        /// </summary>
        public bool TryValidateUserFirstNameOrLastName(string name, bool isFirstName, out ValidationResult validationResult)
        {
            validationResult = ValidationResult.Success("");
            if (!string.IsNullOrWhiteSpace(name) && name.Length <= 50)
                return validationResult.IsSuccess;
            validationResult = new ValidationResult(ValidationResultState.Failure, isFirstName ? "exception.setting.name" : "exception.setting.lastName", true);
            return validationResult.IsSuccess;
        }
        /// <summary>
        /// A null address passes; only a length above 200 characters fails.
        /// </summary>
        public bool TryValidateUserAddress(string address, out ValidationResult validationResult)
        {
            validationResult = ValidationResult.Success("");
            if (address != null && address.Length > 200)
                validationResult = new ValidationResult(ValidationResultState.Failure, "exception.setting.adress", true);
            return validationResult.IsSuccess;
        }
        public bool TryValidateUserZipCode(string zipCode, out ValidationResult validationResult)
        {
            validationResult = ValidationResult.Success("");
            // The zip code is checked against the current user's country code, not one passed in.
            if (!ZipCodeManager.ValidateZipCode(zipCode, User.CountryCode))
                validationResult = new ValidationResult(ValidationResultState.Failure, "exception.setting.zipInvalid", true);
            return validationResult.IsSuccess;
        }
        /// <summary>
        /// Returns false for null, and measures the trimmed length, so surrounding spaces don't
        /// count toward the limit.
        /// </summary>
        private static bool IsNotValidTextField(string textField, decimal maxLengthAllowed)
        {
            return textField != null && textField.Trim().Length > maxLengthAllowed;
        }
        /// <summary>
        /// Invalid only when the entered value differs from a non-null computed value and is either
        /// null or larger in magnitude than the converted value. Example: computed 40, converted
        /// 50, entered 60 is invalid; entered 45 is not; with a null converted value a differing
        /// non-null entry is not flagged.
        /// </summary>
        public bool IsTotalValueToReimburseNotValid(decimal? valueToReimburse, decimal? computedValueToReimburse, decimal? convertedValueInCurrency)
        {
            return valueToReimburse != computedValueToReimburse && computedValueToReimburse != null && (valueToReimburse == null || (convertedValueInCurrency != null && Math.Abs(valueToReimburse ?? 0) > Math.Abs(convertedValueInCurrency ?? 0)));
        }
        /// <summary>
        /// Every amount must carry the sign required by isCredit: the invoice value, each VAT
        /// value, and the VAT-free amount and tips when present. The first mismatch returns false.
        /// </summary>
        private bool AreCreditValuesValid(bool isCredit, VAT vat, decimal valDecimal)
        {
            if (!IsValidCreditValue(isCredit, valDecimal))
                return false;
            if (vat != null)
            {
                foreach (var value in vat.Values)
                {
                    if (!IsValidCreditValue(isCredit, value))
                        return false;
                }
                if ((vat.VatFreeAmount != null && !IsValidCreditValue(isCredit, (decimal)vat.VatFreeAmount)) || (vat.Tips != null && !IsValidCreditValue(isCredit, (decimal)vat.Tips)))
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Tips must be strictly less than the rest of the invoice, compared in absolute value so
        /// credits behave the same. Example: invoice 100 with tips 40 passes (40 &lt; 60), tips 50
        /// fails (50 &lt; 50 is false).
        /// </summary>
        private bool IsTipsValid(VAT vat, decimal invoiceValue)
        {
            if (vat != null && vat.Tips != null)
            {
                decimal absTipsValue = Math.Abs((decimal)vat.Tips);
                invoiceValue = Math.Abs(invoiceValue);
                return absTipsValue < (invoiceValue - absTipsValue);
            }
            return true;
        }
        public bool IsValidCreditValue(bool isCredit, decimal value)
        {
            // Zero is valid for both credits and non-credits.
            return (isCredit && value <= 0) || (!isCredit && value >= 0);
        }

        /// <summary>
        /// Checks only the field IDs present in the dictionary; IDs with no matching definition are
        /// skipped. For each field the checks run as always-mandatory, mandatory, maximum length,
        /// maximum value, minimum value, and the first failure is returned.
        /// </summary>
        public ValidationResult CustomFieldFieldValidation(Dictionary<Guid, string> customFieldsValue, string errorTitle = null)
        {
            foreach (var customFieldId in customFieldsValue.Keys)
            {
                var customField = CustomFields.FirstOrDefault(c => c.Id == customFieldId);
                // The always-mandatory check applies only when IsProjectOrDropdownAlwaysMandatory
                // also holds; otherwise such a field still falls to the plain mandatory check
                // below.
                if (customField != null && customField.AlwaysMandatory && string.IsNullOrEmpty(customFieldsValue[customFieldId]) && IsProjectOrDropdownAlwaysMandatory())
                {
                    return new ValidationResult(ValidationResultState.Failure, errorTitle, Localization.GetLocalizedString("customField.alwaysMandatory.alert", customField.DisplayLabel), true);
                }

                if (customField != null && customField.IsMandatory && string.IsNullOrEmpty(customFieldsValue[customFieldId]))
                {
                    return new ValidationResult(ValidationResultState.Failure, errorTitle, Localization.GetLocalizedString("exception.invoice.customFieldMandatory", customField.DisplayLabel));
                }

                // Length is enforced only for field types listed in IsFieldTypeRequiresMaxLength
                // and only on non-empty values.
                if (customField != null && customField.MaxLength != null && IsFieldTypeRequiresMaxLength(customField.FieldType) && !string.IsNullOrEmpty(customFieldsValue[customFieldId]) && customField.MaxLength < customFieldsValue[customFieldId].Length)
                {
                    return new ValidationResult(ValidationResultState.Failure, errorTitle, Localization.GetLocalizedString("exception.invoice.customFieldLength", customField.DisplayLabel, customField.MaxLength));
                }

                // Range checks run only when both the value and the bound parse as decimals.
                // Example: MaxValue "10" with value "12" fails; a non-numeric value skips both
                // range checks.
                if (customField != null && this.TryParseDecimal(customFieldsValue[customFieldId], out decimal decimalValue) && this.TryParseDecimal(customField.MaxValue, out decimal maxLengthAllowed) && maxLengthAllowed < decimalValue)
                {
                    return new ValidationResult(ValidationResultState.Failure, errorTitle, Localization.GetLocalizedString("exception.invoice.customFieldMaxValue", customField.DisplayLabel, maxLengthAllowed));
                }

                if (customField != null && this.TryParseDecimal(customFieldsValue[customFieldId], out decimalValue) && this.TryParseDecimal(customField.MinValue, out decimal minLengthAllowed) && minLengthAllowed > decimalValue)
                {
                    return new ValidationResult(ValidationResultState.Failure, errorTitle, Localization.GetLocalizedString("exception.invoice.customFieldMinValue", customField.DisplayLabel, minLengthAllowed));
                }
            }
            return ValidationResult.Success("");
        }

        /// <summary>
        /// Other field types skip the length check in CustomFieldFieldValidation.
        /// </summary>
        public bool IsFieldTypeRequiresMaxLength(FieldTypeEnum fieldType)
        {
            return fieldType == FieldTypeEnum.TextInput
                || fieldType == FieldTypeEnum.NumericInput
                || fieldType == FieldTypeEnum.MoneyInput
                || fieldType == FieldTypeEnum.DecimalInput;
        }
        /// <summary>
        /// First failing check wins: names (only for admins), address, zip code, language, then
        /// network availability. Only after these does it call the service; on success it replaces
        /// User, saves it for offline mode and queues a toast.
        /// </summary>
        public async Task<ValidationResult> TryUpdateUserSetting(string lastName, string firstName, string address, string phone, string fax, string zipCode, Guid? defaultProjectId, bool defaultToReimburse, bool autoCropValue, NoteDeFraisPortable.Model.Language language, object activityForToast = null)
        {
            // Short-circuiting means the last name is checked first, and if it fails
            // validationResult holds its error and the first name is not checked.
            if (User.IsAdmin() && (!TryValidateUserFirstNameOrLastName(lastName, false, out ValidationResult validationResult) || !TryValidateUserFirstNameOrLastName(firstName, true, out validationResult)))
                return validationResult;
            if (!TryValidateUserAddress(address, out validationResult) || !TryValidateUserZipCode(zipCode, out validationResult))
                return validationResult;
            if (language == null)
                return new ValidationResult(ValidationResultState.Failure, "exception.setting.language", true);

            var user = new UpdateSettingsInput
            {
                LastName = lastName,
                FirstName = firstName,
                Address = address,
                ZipCode = zipCode,
                PhoneNumber = phone,
                FaxNumber = fax,
                Language = language.Code
            };

            Dictionary<string, string> defaultValuesDic = new Dictionary<string, string>()
            {
                { "ProjectId", defaultProjectId == null || defaultProjectId == default(Guid) ? null : defaultProjectId.ToString() },
            };
            // Booleans are stored as their ToString text, "True" or "False".
            defaultValuesDic.Add("ToReimburse", defaultToReimburse.ToString());
            defaultValuesDic.Add("AutoCrop", autoCropValue.ToString());

            user.SetConfigurationSettings(defaultValuesDic);
            // The country code is kept from the current user rather than taken from the form.
            user.CountryCode = User.CountryCode;

            // Without a connection it fails before showing a progress indicator or calling the
            // service.
            if (!Device.GetIsNetworkConnectionAvailable(Device.ApplicationContext))
            {
                return new ValidationResult(ValidationResultState.Failure, "exception.setting.internetError", true);
            }
            // The using block disposes the progress indicator on every return from inside it.
            using (Device.GetProgressIndicator(Localization.GetLocalizedString("global.progress.loading"), activityForToast))
            {
                UpdateSettingsResponse result = await Service.UpdateSettings(User.UserToken, user, false, UserEventSource.FromMobile);

                if (result != null && result.IsSuccess())
                {
                    // Compared case-insensitively before User is replaced, since afterwards the
                    // old language is gone.
                    bool languageChanged = !User.Language.Equals(result.User.Language, StringComparison.OrdinalIgnoreCase);

                    User = result.User;

                    // Stores the new user as JSON so offline login sees the updated settings.
                    SetLoginResultForOfflineMode(User.ToSerializedString(SerializationType.Json));
                    if (languageChanged)
                    {
                        // A language change gets its own message key, in both the toast and the
                        // returned result.
                        Device.QueueToast(Localization.GetLocalizedString("setting.form.updateMessage.withLanguage"), Localization.GetLocalizedString("setting.form.updateMessage"), ToastState.Success, activityForToast);
                        return new ValidationResult(ValidationResultState.Success, "setting.form.updateMessage.withLanguage", true);
                    }
                    Device.QueueToast(Localization.GetLocalizedString("setting.form.updateMessage"), "", ToastState.Success, activityForToast);
                    return new ValidationResult(ValidationResultState.Success, "setting.form.updateMessage", true);
                }
                // Uses the server's user message when there is one, otherwise a default localized
                // error.
                return new ValidationResult(ValidationResultState.Failure, result.GetUserMessageOrDefault(Localization.GetLocalizedString("exception.setting.errorServer")));
            }
        }

        /// <summary>
        /// Reports whether the mileage form differs from the stored invoice; read-only invoices
        /// never count as modified. When the invoice has no stored mileage expenses, the inputs are
        /// compared with defaults: one occurrence, distance 0, empty departure city, today as start
        /// date and the user's country as departure country.
        /// </summary>
        public bool IsMileageExpensesModified(Invoice invoice, string newNbOccurenceTxt, Vehicle newVehicleMileage, DateTime? newDateTo, string newDistanceOccurence, string newCityFrom, Country newCountryFrom, string newName, string newValue, ExtendedMission newExtendedMission, DateTime? newDateFrom, Currency newCurrency, string newDesc, Country newCountryTo, string newCityTo, bool isNewItem, Dictionary<Guid, string> newCustomFieldsValues, List<ExtendedVehicle> assignablesVehicles)
        {

            if (invoice.IsReadOnly)
                return false;
            var mileageExpensesInvoice = invoice.GetMileageExpenses();
            this.TryParseDecimal(newValue, out decimal newInvoiceValueInDecimal);
            TryParseInt(newNbOccurenceTxt, out int newNbOccurence);
            TryParseInt(newDistanceOccurence, out int newDistanceOccurenceParsed);
            // Total distance is occurrences times distance per occurrence, for example 2 trips of
            // 15 give 30.
            int newDistance = newNbOccurence * newDistanceOccurenceParsed;
            // Only new items resolve the invoice's vehicle among the assignable vehicles; for
            // existing items this stays null.
            Guid? newVehicleInDBMileage = isNewItem ? GetVehicleFromInvoice(invoice, assignablesVehicles)?.Id : default;

            // The stored value formatted in the invoice currency (0 when unset) is compared as
            // text with the entered value.
            var invoiceValueConvertedInInvoiceCurrency = TryProcessDecimalToString(invoice.Value ?? 0, invoice.Currency);


            // The entered value is compared numerically only when the stored value is positive.
            // newCountryTo, newCountryFrom, newCurrency and newExtendedMission are dereferenced,
            // and newDateFrom is read when no mileage expenses exist, so those must be non-null in
            // the cases that reach them.
            return StringsAreDifferent(invoice.Name, newName)
                || (invoice.Value == null && StringsAreDifferent(newValue, invoiceValueConvertedInInvoiceCurrency))
                || (invoice.Value != null && (invoice.Value > 0 && invoice.Value != newInvoiceValueInDecimal))
                || ((mileageExpensesInvoice == null || mileageExpensesInvoice.Occurence != newNbOccurence) && (mileageExpensesInvoice != null || newNbOccurence != 1))
                || ((mileageExpensesInvoice == null || mileageExpensesInvoice.Distance != newDistance) && (mileageExpensesInvoice != null || newDistance != 0))
                || (StringsAreDifferent(invoice.MerchantCity, newCityTo) || (mileageExpensesInvoice == null || StringsAreDifferent(mileageExpensesInvoice.DepartureCity, newCityFrom)) && (mileageExpensesInvoice != null || newCityFrom != ""))
                || StringsAreDifferent(invoice.Description, newDesc)
                || (invoice.DateInvoice != null && newDateTo != null && DateTime.Compare(invoice.GetDateInvoice().Value.Date, newDateTo.Value.Date) != 0)
                || (mileageExpensesInvoice != null && mileageExpensesInvoice.StartPeriod != null && newDateFrom != null && DateTime.Compare(mileageExpensesInvoice.StartPeriod.Value.Date, newDateFrom.Value.Date) != 0)
                || (mileageExpensesInvoice == null && DateTime.Compare(DateTime.Now.Date, newDateFrom.Value.Date) != 0)
                || (invoice.MerchantCountry != null && StringsAreDifferent(invoice.MerchantCountry, newCountryTo.Code))
                || (mileageExpensesInvoice != null && mileageExpensesInvoice.DepartCountry != null && StringsAreDifferent(mileageExpensesInvoice.DepartCountry, newCountryFrom.Code))
                || (mileageExpensesInvoice == null && newCountryFrom.Code != User.CountryCode)
                || (invoice.Currency != null && invoice.Currency != newCurrency.Symbol)
                || invoice.Mission_Id != newExtendedMission.Id
                || (invoice.Vehicle_Id != null && invoice.Vehicle_Id != newVehicleMileage?.Id) || (isNewItem && newVehicleMileage != null && newVehicleInDBMileage != newVehicleMileage.Id)
                || AreDictionariesDifferent(invoice.GetCustomFields(), newCustomFieldsValues);
        }
    }
}
