/*
 * Checks the values entered for an expense one at a time and stops at the first problem, returning
 * a ValidationResult that carries a localization key. When every check passes, it copies the
 * values onto the invoice, queues it for saving and returns a success message. Most field checks
 * depend on IsFieldMandatory or FieldState for the chosen category, the merchant country and the
 * hidden fields. The CheckRules result, computed partway through, feeds the zero-value,
 * description and invoice-state decisions. A duplicate warning returns after the invoice object
 * has already been updated but before it is marked for sync and saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Bratera.Common.Taxes;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Helpers;
using NoteDeFraisPortable.Device;
using NoteDeFraisPortable.Mobile.Utils;
using NoteDeFraisPortable.Model.PerDiem;
using Bratera.Service.Common;
using Bratera.Service.Common.Model.Mileages;
using NoteDeFraisPortable.Helpers;

namespace NoteDeFraisPortable.Model
{
    public partial class ViewModel : BindableObject, IViewModel
    {
        /// <summary>
        /// Mutates the passed invoice in place, and may also empty the Rates and Values of the
        /// passed VAT object. Returns Failure for the first field that fails. Returns Warning for a
        /// badly formatted CIF/NIF or for duplicates. Otherwise returns Success with the toast
        /// text, which stays empty when the transaction step reports a removal.
        /// </summary>
        private async Task<ValidationResult> CheckNewInvoice(Invoice invoice, Category category, decimal? units, string value, Currency currency, bool isCredit, bool? isBillable, bool toReimburse, List<Guest> contacts,
                               ObjectUseType objectUseType, Country merchantCountry, PaymentInstrument paymentInstrument, VAT vat, List<Transaction> transactionsToAssign,
                               int? attachedFilesCount, Project project, bool ignoreCIFNIFValidation, bool ignoreVATValidation,
                               Mission mission, Guid? vehicle_id, bool addedNewPhoto, bool deletedPhoto, string invoiceValueInLocalCurrency, DateTime? dateInvoice,
                               string merchantName, string merchantVatNumber, string name, string description, string merchantAddress, string merchantZipCode, string merchantCity,
                               decimal? reimbursementRate, decimal? valueToReimburse, decimal? computedValueToReimburse, string convertedValueStr,
                               bool shouldCheckDuplicatedInvoices, decimal? livePercent, decimal? cashbackAmount,
                               bool shouldUpdate, MileageExpenses mileageExpenses, PerDiemExpenses perDiemExpenses,
                               Tuple<bool?, Guid?> customFieldValueProjectId, Dictionary<Guid, string> customFieldsValuesTosaveDic, List<CustomFieldValue> selectedCustomFieldValues,
                               object activityForToast, bool isDmsCnpCategory, PhotoSource? photoSource, bool exceptionAsked, LastKnownLocation lastKnownLocation,
                               CustomFieldContext? invoiceCustomFieldContext, DateTime? fakeNowFromUT, string expenseType, List<ExpenseTypeAnswer> predefinedExpenseAnswers, string addedPhotoFileType, bool paymentOcrContext, bool isTaxiInInvoice, IEnumerable<CatalogLine> catalogLines, Action<Action> dispatch, decimal? personAttendingCount)
        {
            // Localization key used as the title of every Failure result built here.
            string exceptionTitle = "exception.invoice.errorTitle";

            // Because && binds tighter than ||, this reduces to "not a per diem, or an update". A
            // new per-diem expense (shouldUpdate false) gets false, which relaxes IsFieldMandatory
            // and skips the project-required check further down.
            bool updateOnOffline = perDiemExpenses == null || perDiemExpenses != null && shouldUpdate;

            // Hidden fields are gathered across every category the invoice can be assigned to, not
            // only the selected one.
            var hiddenFields = GetHiddenFieldsForAllCategories(GetAssignableCategories(invoice));

            // Must come first: every later check dereferences category or category.Id.
            if (category == null || category.Id == Guid.Empty)
                return new ValidationResult(ValidationResultState.Failure, exceptionTitle, "exception.invoice.category", true, "choice.ok");

            // When the title is mandatory, a blank title fails, and so does one longer than 50
            // characters after trimming, except on mileage. For example, a 60-character title
            // passes for mileage but fails for a meal.
            if (IsFieldMandatory(nameof(FieldsState.InvoiceTitle), hiddenFields, category, merchantCountry, updateOnOffline)
                    && (string.IsNullOrWhiteSpace(name) || (name.Trim().Length > 50 && !category.IsMileage())))
            {
                return new ValidationResult(ValidationResultState.Failure, exceptionTitle, "exception.invoice.name", true, "choice.ok");
            }

            // The amount must parse and lie within plus or minus 99,999,999, so "100000000" fails.
            // Zero passes here and is only rejected later, once the rules result is known.
            if (!TryParseDecimal(value, out var valueInDecimal) || valueInDecimal > 99999999 || valueInDecimal < -99999999)
            {
                return new ValidationResult(ValidationResultState.Failure, exceptionTitle, "exception.invoice.value", true, "choice.ok");
            }

            // Sign and VAT consistency are checked against the parsed amount, before any currency
            // conversion.
            if (!AreCreditValuesValid(isCredit, vat, valueInDecimal))
            {
                return new ValidationResult(ValidationResultState.Failure, exceptionTitle, "exception.invoice.credit", true, "choice.ok");
            }

            if (!IsTipsValid(vat, valueInDecimal))
            {
                return new ValidationResult(ValidationResultState.Failure, exceptionTitle, "exception.invoice.tips", true, "choice.ok");
            }

            // Both a null and an empty contact list count as no coworkers.
            if (IsFieldMandatory(nameof(FieldsState.InvoiceHasCoworkers), hiddenFields, category, merchantCountry, updateOnOffline) && contacts.IsNullOrEmpty())
            {
                return new ValidationResult(ValidationResultState.Failure, exceptionTitle, "exception.invoice.coworker", true, "choice.ok");
            }

            // A null count and a zero count are both treated as no attached file.
            if (IsFieldMandatory(nameof(FieldsState.AttachedFiles), hiddenFields, category, merchantCountry, updateOnOffline) && (attachedFilesCount == null || attachedFilesCount == 0))
            {
                return new ValidationResult(ValidationResultState.Failure, exceptionTitle, "list.attachedFile.empty", true, "choice.ok");
            }

            // This field key is passed as a literal string rather than through nameof like the
            // others.
            if (IsFieldMandatory("InvoiceHasTransactions", hiddenFields, category, merchantCountry, updateOnOffline) && transactionsToAssign.IsNullOrEmpty())
            {
                return new ValidationResult(ValidationResultState.Failure, exceptionTitle, "exception.invoice.transaction", true, "choice.ok");
            }

            // Fails when no photo will remain after saving: the invoice had one, it was deleted
            // and none was added, or it never had one and none was added. For example, with
            // HasPhoto true, deletedPhoto true and addedNewPhoto true, the check passes.
            if (!category.IsMileage() && IsFieldMandatory(nameof(FieldsState.InvoiceImage), hiddenFields, category, merchantCountry, updateOnOffline) && ((invoice.HasPhoto && deletedPhoto && !addedNewPhoto) || (!invoice.HasPhoto && !addedNewPhoto)))
            {
                return new ValidationResult(ValidationResultState.Failure, exceptionTitle, "exception.invoice.invoiceImage", true, "choice.ok");
            }

            if (IsFieldMandatory(nameof(FieldsState.InvoiceVAT), hiddenFields, category, merchantCountry, updateOnOffline) && vat == null)
            {
                return new ValidationResult(ValidationResultState.Failure, exceptionTitle, "exception.invoice.tvaRequired", true, "choice.ok");
            }

            // A payment instrument whose Id is Guid.Empty counts as missing. Mileage and per-diem
            // expenses are exempt even when the field is mandatory.
            if (IsFieldMandatory(nameof(FieldsState.InvoicePaymentInstrument), hiddenFields, category, merchantCountry, updateOnOffline)
                    && (paymentInstrument == null || paymentInstrument.Id.Equals(Guid.Empty))
                    && !category.IsMileage()
                    && !category.IsPerDiem())
            {
                return new ValidationResult(ValidationResultState.Failure, exceptionTitle, "exception.invoice.paymentIns", true, "choice.ok");
            }

            // vat?.Tips is also null when vat itself is null, so a missing VAT object fails this
            // check too.
            if (IsFieldMandatory(nameof(FieldsState.InvoiceTips), hiddenFields, category, merchantCountry, updateOnOffline) && vat?.Tips == null)
            {
                return new ValidationResult(ValidationResultState.Failure, exceptionTitle, "exception.invoice.tips.mandatory", true, "choice.ok");
            }

            // Required regardless of settings; mission.Id is read unguarded when the invoice is
            // filled in below.
            if (mission == null)
            {
                return new ValidationResult(ValidationResultState.Failure, exceptionTitle, "exception.invoice.mission", true, "choice.ok");
            }

            // Only categories that use units need a valid units value. The failure key is the
            // lodging message.
            if (category != null && category.HasUnits() && IsBadUnitsValue(units))
            {
                return new ValidationResult(ValidationResultState.Failure, exceptionTitle, "exception.invoice.lodging", true, "choice.ok");
            }

            // A project picked through a custom field applies only when Item1 is true and Item2
            // holds an id. It replaces the passed project only when the lookup finds one.
            if (customFieldValueProjectId?.Item1 != null &&
                customFieldValueProjectId.Item1 != false &&
                customFieldValueProjectId.Item2 != null)
            {
                var selectedProject = GetSelectedProject(null, customFieldValueProjectId.Item2, null, invoice?.ExtendedInvoice?.IsMileage, invoice?.ExtendedInvoice?.IsPerDiem, invoice.IsReadOnly, null, dateInvoice);
                if (selectedProject != null)
                {
                    project = selectedProject;
                }
            }

            // The company-wide setting applies even to new per-diem expenses, unlike the
            // display-based check below.
            if (IsProjectAlwaysMandatory() && project == null)
            {
                return new ValidationResult(ValidationResultState.Failure, exceptionTitle, "projects.alwaysMandatory.alert", true, "choice.ok");
            }

            bool shouldDisplayProject = ShouldDisplayProject(invoice, category, merchantCountry, selectedCustomFieldValues, new DateTime?[] { dateInvoice });
            // hasEligibleProjects is true whenever the project field is displayed. It later
            // decides whether Project_Id is kept or cleared.
            bool hasEligibleProjects = shouldDisplayProject || HasEligibleProjects(invoice, category.IsMileage(), category.IsPerDiem(), dateInvoice);

            // When the project field is shown, a project is required, unless updateOnOffline is
            // false (a new per-diem expense).
            if (shouldDisplayProject
                    && project == null
                    && updateOnOffline)
            {
                return new ValidationResult(ValidationResultState.Failure, exceptionTitle, "exception.invoice.project", true, "choice.ok");
            }

            // Both date checks are skipped when the date field is read-only. Project-date
            // eligibility is tested before the missing-date check.
            if (FieldState(category, merchantCountry, nameof(FieldsState.InvoiceDate), hiddenFields) != FieldStateEnum.ReadOnly && IsSelectedDateNotEligible(project, dateInvoice))
            {
                return new ValidationResult(ValidationResultState.Failure, exceptionTitle, "exception.invoice.projectDate", true, "choice.ok");
            }

            // A date equal to DateTime.MinValue is treated the same as no date.
            if (FieldState(category, merchantCountry, nameof(FieldsState.InvoiceDate), hiddenFields) != FieldStateEnum.ReadOnly && (dateInvoice == null || dateInvoice.Value.Date == DateTime.MinValue.Date))
            {
                return new ValidationResult(ValidationResultState.Failure, exceptionTitle, "exception.invoice.date", true, "choice.ok");
            }

            // Returns null when the date is acceptable; otherwise its own result is passed back
            // unchanged.
            var expenseInTheFutureSettingValidationResult = this.GetExpenseInTheFutureSettingValidationResult(invoice, category, dateInvoice, exceptionTitle, fakeNowFromUT, perDiemExpenses);
            if (expenseInTheFutureSettingValidationResult != null)
            {
                return expenseInTheFutureSettingValidationResult;
            }

            // Only a null isBillable fails; an explicit false counts as a choice.
            if (this.IsBillableFlagMandoryForEmployee() && !isBillable.HasValue)
            {
                return new ValidationResult(ValidationResultState.Failure, exceptionTitle, "exception.invoice.billable", true, "choice.ok");
            }

            // Comes before the conversion below, which reads currency.Symbol.
            if (currency == null)
            {
                return new ValidationResult(ValidationResultState.Failure, exceptionTitle, "exception.invoice.currency", true, "choice.ok");
            }

            string convertedValue = string.Empty;
            string iso4217CurrencyReference = string.Empty;
            // Conversion runs unless matching transactions provide the converted values.
            bool needConvertValue = true;

            // When transactions are assigned and the value in currency cannot be edited, the
            // transaction totals are matched against the value. On a match, Item2 becomes the
            // converted value and Item3 the local-currency reference; otherwise conversion falls
            // back to the code below.
            if (!transactionsToAssign.IsNullOrEmpty() && !CanUpdateValueInCurrency(currency))
            {
                var tuple = CheckTotalMatchingAndGetConvertedValuesFromTransactionsIfNeeded(value, currency, transactionsToAssign);
                if (tuple?.Item1 == true)
                {
                    convertedValue = tuple.Item2;
                    iso4217CurrencyReference = tuple.Item3;
                    needConvertValue = false;
                }
                else
                {
                    needConvertValue = true;
                }
            }

            if (needConvertValue)
            {
                // The reference value is the amount converted from the invoice currency into the
                // user's local currency. convertedValue then becomes the raw amount when the
                // invoice currency is User.Currency, the reference converted again when a distinct
                // local currency exists, or the reference itself.
                iso4217CurrencyReference = await ConvertValueToDisplay(currency.Symbol, dateInvoice, value, User.GetLocalCurrency());

                if (currency.Symbol.Equals(User.Currency))
                {
                    convertedValue = value;
                }
                else if (User.HasLocalCurrency())
                {
                    convertedValue = await ConvertValueToDisplay(User.GetLocalCurrency(), dateInvoice, iso4217CurrencyReference, User.Currency);
                }
                else
                {
                    convertedValue = iso4217CurrencyReference;
                }
            }

            // Contacts are reduced to two flags, internal and external, which is all CheckRules
            // receives about them.
            var hasBeerContact = HasContactByType(contacts, isInternal: true);
            var hasCompanyContact = HasContactByType(contacts, isInternal: false);

            // The date may be null when the date field was read-only, because the date checks
            // above were skipped. The invoice's own stored currency is passed, not the currency
            // chosen here.
            var rulesResult = await this.CheckRules(category, units, convertedValue, invoice.Currency, isBillable == true, toReimburse, merchantCountry, hasBeerContact, hasCompanyContact, dateInvoice, reimbursementRate,
                                               null, null, mileageExpenses?.DepartureFavoriteType, mileageExpenses?.ArrivalFavoriteType, mileageExpenses?.Distance,
                                     customFieldsValuesTosaveDic, project?.Id, false, value, invoice.Id, contacts, true, invoice.DateCreation);

            // Runs after CheckRules because it needs rulesResult. A zero amount fails only for
            // ordinary expenses, and not when the rules report a flat rate with a zero budget. A
            // mileage or per-diem expense at 0 passes.
            if (valueInDecimal == decimal.Zero && mileageExpenses == null && perDiemExpenses == null && !IsRuleFlatRateWithZeroBudget(rulesResult))
            {
                return new ValidationResult(ValidationResultState.Failure, exceptionTitle, "exception.invoice.value", true, "choice.ok");
            }

            // The message returned by the rules is used directly as the message key.
            if (rulesResult.State == RulesResultState.Failure)
            {
                return new ValidationResult(ValidationResultState.Failure, exceptionTitle, rulesResult.Message, true, "choice.ok");
            }

            // Rule intervals are stored on the invoice only when more than one interval is broken.
            if (rulesResult?.RuleIntervals?.BrokenRuleIntervals != null && rulesResult.RuleIntervals.BrokenRuleIntervals.Count > 1)
            {
                invoice.SetCategoryExtraData(rulesResult.RuleIntervals);
            }

            // The description is required when the field is mandatory. It is also required when
            // the user asked for an exception and the value to reimburse differs from the rule
            // budget.
            if (ShouldCheckFieldForPerdiem(shouldUpdate, category) &&
                string.IsNullOrWhiteSpace(description) &&
                (IsFieldMandatory(nameof(FieldsState.InvoiceDescription), hiddenFields, category, merchantCountry, updateOnOffline) ||
                 (exceptionAsked && IsValueToReimburseDifferentFromRule(valueToReimburse, rulesResult.Budget))))
            {
                return new ValidationResult(ValidationResultState.Failure, exceptionTitle, "exception.invoice.description", true, "choice.ok");
            }

            if (IsFieldMandatory(nameof(FieldsState.InvoiceMerchantName), hiddenFields, category, merchantCountry, updateOnOffline) && string.IsNullOrWhiteSpace(merchantName))
                return new ValidationResult(ValidationResultState.Failure, exceptionTitle, "exception.invoice.merchantRequired", true, "choice.ok");

            // Applies to non-mileage expenses with a blank VAT number. In countries that need the
            // CIF/NIF check, the number is required only when the MerchantInvoiceId OCR custom
            // field has a value and the field is mandatory. Elsewhere, being mandatory is enough.
            if (!category.IsMileage() && string.IsNullOrWhiteSpace(merchantVatNumber))
            {
                if (ShouldCheckCIFNIF(merchantCountry))
                {
                    if (!CustomFieldHelpers.IsOcrCfTextValueNull("MerchantInvoiceId", customFieldsValuesTosaveDic, GetSuitableCustomFields(category))
                        && IsFieldMandatory(nameof(FieldsState.InvoiceMerchantVatNumber), hiddenFields, category, merchantCountry, updateOnOffline))
                        return new ValidationResult(ValidationResultState.Failure, exceptionTitle, "exception.invoice.merchantVatNumberRequired", true, "choice.ok");
                }
                else if (IsFieldMandatory(nameof(FieldsState.InvoiceMerchantVatNumber), hiddenFields, category, merchantCountry, updateOnOffline))
                {
                    return new ValidationResult(ValidationResultState.Failure, exceptionTitle, "exception.invoice.merchantVatNumberRequired", true, "choice.ok");
                }
            }

            // Length limits: 50 for the merchant name, VAT number, city and zip code, and 2000 for
            // the description.
            if (IsNotValidTextField(merchantName, 50))
            {
                return new ValidationResult(ValidationResultState.Failure, exceptionTitle, "exception.invoice.merchantName", true, "choice.ok");
            }

            if (IsNotValidTextField(merchantVatNumber, 50))
            {
                return new ValidationResult(ValidationResultState.Failure, exceptionTitle, "exception.invoice.longMerchantVatNumber", true, "choice.ok");
            }

            if (IsNotValidTextField(description, 2000))
            {
                return new ValidationResult(ValidationResultState.Failure, exceptionTitle, "exception.invoice.desc", true, "choice.ok");
            }

            if (FieldState(category, merchantCountry, nameof(FieldsState.InvoiceCountry), hiddenFields) == FieldStateEnum.Mandatory && merchantCountry == null)
            {
                return new ValidationResult(ValidationResultState.Failure, exceptionTitle, "exception.invoice.country", true, "choice.ok");
            }

            // A mandatory merchant address is enforced through the zip code and the city; the
            // address text itself is not checked.
            if (IsFieldMandatory(nameof(FieldsState.InvoiceMerchantAddress), hiddenFields, category, merchantCountry, updateOnOffline) && string.IsNullOrEmpty(merchantZipCode))
            {
                return new ValidationResult(ValidationResultState.Failure, exceptionTitle, "exception.invoice.zipRequired", true, "choice.ok");
            }

            if (IsFieldMandatory(nameof(FieldsState.InvoiceMerchantAddress), hiddenFields, category, merchantCountry, updateOnOffline) && string.IsNullOrEmpty(merchantCity))
            {
                return new ValidationResult(ValidationResultState.Failure, exceptionTitle, "exception.invoice.cityRequired", true, "choice.ok");
            }

            // No constraint on the merchant city for mileage
            if ((mileageExpenses == null) && IsNotValidTextField(merchantCity, 50))
            {
                return new ValidationResult(ValidationResultState.Failure, exceptionTitle, "exception.invoice.city", true, "choice.ok");
            }

            if (IsNotValidTextField(merchantZipCode, 50))
            {
                return new ValidationResult(ValidationResultState.Failure, exceptionTitle, "exception.invoice.zip", true, "choice.ok");
            }

            // The zip format is checked against the country code only when both a zip code and a
            // country are present.
            if (merchantZipCode != null && merchantCountry != null && !ZipCodeManager.ValidateZipCode(merchantZipCode, merchantCountry.Code))
            {
                return new ValidationResult(ValidationResultState.Failure, exceptionTitle, "exception.invoice.zip", true, "choice.ok");
            }

            // Custom field validation runs only when custom fields exist and values were supplied.
            // Its first non-success result is returned as is.
            if (CustomFields != null && CustomFields.Count > 0 && customFieldsValuesTosaveDic != null)
            {
                var validationResult = CustomFieldFieldValidation(customFieldsValuesTosaveDic, exceptionTitle);
                if (!validationResult.IsSuccess)
                {
                    return validationResult;
                }
            }

            // A VAT with a single zero rate and a zero value is treated as having no breakdown.
            // Both arrays are emptied and VAT validation is skipped. For example, rates [0],
            // values [0], VatFreeAmount 0 and no tips leave vat null, so SetVAT later receives
            // null.
            if (vat != null && vat.Rates.Count() == 1 && vat.Values.Count() == 1 && vat.Rates[0] == 0 && vat.Values[0] == 0)
            {
                vat.Rates = new decimal[0];
                vat.Values = new decimal[0];
                ignoreVATValidation = true;

                if (vat.VatFreeAmount == 0 && vat.Tips == null)
                {
                    vat = null;
                }
            }

            // VAT is validated unless the expense is mileage, validation is ignored, the field is
            // read-only, or no VAT remains.
            if (!IsSelectedCategoryIsMileage(category) && !ignoreVATValidation && FieldState(category, merchantCountry, nameof(FieldsState.InvoiceVAT), hiddenFields) != FieldStateEnum.ReadOnly && vat != null)
            {
                var result = InvoicesHelpersExtenstions.ValidateVat(dateInvoice, currency.Symbol, merchantCountry.Code, merchantCity, vat, fakeNowFromUT,
                                                    valueInDecimal, CompanySettings);
                if (result != null)
                {
                    return result;
                }
            }

            // A malformed CIF/NIF yields a Warning rather than a Failure. Passing
            // ignoreCIFNIFValidation as true skips this check on a later call.
            if (!ignoreCIFNIFValidation && !category.IsMileage() &&
                ShouldCheckCIFNIF(merchantCountry) &&
                !CustomFieldHelpers.IsOcrCfTextValueNull("MerchantInvoiceId", customFieldsValuesTosaveDic, GetSuitableCustomFields(category)) &&
                HasWarningOnCIFNIF() &&
                !IsCIFNIFValid(merchantVatNumber))
            {
                return new ValidationResult(ValidationResultState.Warning, "exception.invoice.merchantVatNumberWrongFormat", true);
            }

            // The converted value is parsed only to check its sign against the credit flag; a
            // value that cannot be parsed skips that check.
            TryGetConvertedValue(convertedValue, out decimal? convertedValueInDecimal, "exception.invoice.conversion");
            if (convertedValueInDecimal.HasValue && !IsValidCreditValue(isCredit, convertedValueInDecimal.Value))
            {
                return new ValidationResult(ValidationResultState.Failure, exceptionTitle, "exception.invoice.credit", true, "choice.ok");
            }

            if (valueToReimburse != null && !IsValidCreditValue(isCredit, (decimal)valueToReimburse))
            {
                return new ValidationResult(ValidationResultState.Failure, exceptionTitle, "exception.invoice.credit.valueToReimburse", true, "choice.ok");
            }

            var valueToConvert = string.Empty;

            // The user-entered local amount is preferred when it is non-empty, differs from the
            // computed reference (ignoring case) and the value in currency is editable. Otherwise
            // the computed reference is used.
            if (!invoiceValueInLocalCurrency.IsNullOrEmpty() &&
                !iso4217CurrencyReference.Equals(invoiceValueInLocalCurrency, StringComparison.OrdinalIgnoreCase) &&
                this.CanUpdateValueInCurrency(currency))
            {
                valueToConvert = invoiceValueInLocalCurrency;
            }
            else
            {
                valueToConvert = iso4217CurrencyReference;
            }

            var errorResult = TryGetConvertedValue(valueToConvert, out decimal? valueInLocalCurrency, "exception.invoice.conversion");

            // A local amount that cannot be parsed does not reject the expense. Instead it forces
            // the invoice into the Ready state and affects the toast.
            var needTaskFailure = errorResult != null && !errorResult.IsSuccess;

            // Applies to a non-mileage expense in a foreign currency. The default rate is stored
            // on the invoice, or 0 when the rate string cannot be parsed.
            if ((mileageExpenses == null) && !currency.Symbol.Equals(User.GetLocalCurrency(), StringComparison.OrdinalIgnoreCase))
            {
                var defaultRateString = await GetDefaultRate(currency, User.GetLocalCurrency(), dateInvoice);
                if (TryParseDecimal(defaultRateString, out decimal defaultRate))
                {
                    invoice.DefaultRate = defaultRate;
                }
                else
                {
                    invoice.DefaultRate = 0;
                }

                // Runs when the user's converted value differs from the computed one and is
                // editable. An empty user value fails. When the company shares the user's
                // currency, the user value is parsed. Otherwise the local amount comes from
                // invoiceValueInLocalCurrency, and the value in currency is either the raw amount
                // (same currency as User.Currency) or the user's converted value.
                if ((convertedValue != null && !convertedValue.Equals(convertedValueStr))
                    && CanUpdateValueInCurrency(currency))
                {
                    if (string.IsNullOrEmpty(convertedValueStr) && !currency.Symbol.Equals(User.GetLocalCurrency()))
                        return new ValidationResult(ValidationResultState.Failure, "exception.invoice.convertedValue", true);

                    if (HasSameCurrencyAsCompany())
                    {
                        errorResult = TryGetConvertedValue(convertedValueStr, out convertedValueInDecimal, "exception.invoice.convertedValue");
                        if (errorResult != null && !errorResult.IsSuccess)
                            return errorResult;
                    }
                    else
                    {
                        valueToConvert = invoiceValueInLocalCurrency;
                        errorResult = TryGetConvertedValue(valueToConvert, out valueInLocalCurrency, "exception.invoice.convertedValue");
                        if (errorResult != null && !errorResult.IsSuccess)
                            return errorResult;

                        if (currency.Symbol.Equals(User.Currency, StringComparison.OrdinalIgnoreCase))
                        {
                            convertedValueInDecimal = valueInDecimal;

                            errorResult = TryGetConvertedValue(invoiceValueInLocalCurrency, out valueInLocalCurrency, "exception.invoice.convertedValue");
                            if (errorResult != null && !errorResult.IsSuccess)
                                return errorResult;
                        }
                        else
                        {
                            convertedValue = convertedValueStr.IsNullOrEmpty() ? await ConvertValueToDisplay(User.LocalCurrency, dateInvoice, convertedValueStr, User.Currency) : convertedValueStr;
                            errorResult = TryGetConvertedValue(convertedValue, out convertedValueInDecimal, "exception.invoice.convertedValue");
                            if (errorResult != null && !errorResult.IsSuccess)
                                return errorResult;
                        }
                    }
                }
            }

            // Reimbursement totals are compared against the final converted value, after any user
            // override above.
            if (IsTotalValueToReimburseNotValid(valueToReimburse, computedValueToReimburse, convertedValueInDecimal))
            {
                return new ValidationResult(ValidationResultState.Failure, exceptionTitle, "exception.invoice.valueToReimburse", true, "choice.ok");
            }

            invoice.ValueInCurrency = convertedValueInDecimal;
            // When the company shares the user's currency, the local value equals the value in
            // currency.
            invoice.ValueInLocalCurrency = HasSameCurrencyAsCompany() ? convertedValueInDecimal : valueInLocalCurrency;

            // name may be null here when the title is not mandatory.
            invoice.Name = name?.Trim();
            invoice.Value = valueInDecimal;
            invoice.Units = units;
            invoice.Description = description?.Trim();
            invoice.AttachedFilesCount = attachedFilesCount ?? 0;
            // The payment instrument is cleared for mileage and when its Id is Guid.Empty.
            invoice.PaymentInstrument_Id = mileageExpenses == null && paymentInstrument != null && !paymentInstrument.Id.Equals(Guid.Empty) ? paymentInstrument.Id : (Guid?)null;
            invoice.Mission_Id = mission.Id;
            invoice.Category_Id = category.Id;

            // The chosen date is combined with the invoice's time before it is stored.
            var dateTimeToSave = GetSelectedDateWithInvoiceTime(invoice, dateInvoice);
            invoice.SetDateInvoice(dateTimeToSave);

            invoice.Currency = currency.Symbol;
            invoice.ToReimburse = toReimburse;
            invoice.IsBillable = isBillable;
            // Precedence groups this as (OfflineWarning and (update, or non-per-diem not already
            // Ready)) or needTaskFailure. For example, an offline warning on a new meal expense
            // that is currently Active yields Ready, and any failed local-amount parse yields
            // Ready.
            invoice.State = rulesResult.State == RulesResultState.OfflineWarning && (shouldUpdate || perDiemExpenses == null && invoice.State != InvoiceState.Ready) ||
                needTaskFailure ? InvoiceState.Ready : InvoiceState.Active;

            invoice.SetCoworkers(contacts);
            invoice.MerchantName = merchantName?.Trim();
            invoice.MerchantCountry = merchantCountry != null ? merchantCountry.Code : null;
            invoice.MerchantCity = merchantCity?.Trim();
            invoice.MerchantZipCode = merchantZipCode;
            invoice.MerchantVatNumber = merchantVatNumber;
            invoice.MerchantAddress = merchantAddress;
            invoice.ValueToReimburse = valueToReimburse;
            invoice.PhotoSource = photoSource;

            // The rate is stored only when it is shown and provided. It is then also saved as the
            // user's configuration for this category.
            bool shouldShowReimbursementRates = this.ShouldShowReimbursementRates(category.ReimbursementRatesStr, toReimburse) && reimbursementRate != null;

            // A computed reimbursement passed in takes precedence over recomputing it from the
            // invoice.
            invoice.ValueToReimburseComputed = computedValueToReimburse != null ? computedValueToReimburse : invoice.GetValueToReimburseComputed(ViewModelHelpers.HasReimbursableRates(User.CompanyConfigurationSettings), User.Currency);

            if (shouldShowReimbursementRates)
            {
                invoice.ReimbursementRate = reimbursementRate;
                User.UserConfigurationSettings = CategoriesHelper.GetUserConfigurationSettings(category.Id, (decimal)reimbursementRate);
            }
            else
            {
                invoice.ReimbursementRate = null;
            }

            if (mileageExpenses != null)
            {
                invoice.SetCategoryExtraData(mileageExpenses);
                invoice.Vehicle_Id = vehicle_id;
            }

            if (perDiemExpenses != null)
            {
                invoice.SetCategoryExtraData(perDiemExpenses);
            }

            // A replaced photo bumps PhotoVersion. Because this branch comes first, deleting and
            // adding together counts as a replacement and not a deletion. Photo additions are
            // skipped in the payment OCR context.
            if (invoice.HasPhoto && addedNewPhoto && !paymentOcrContext)
            {
                invoice.PhotoVersion++;
                if (!string.IsNullOrEmpty(addedPhotoFileType))
                    invoice.FileType = addedPhotoFileType;
            }
            else if (invoice.HasPhoto && deletedPhoto)
            {
                // The stored image is deleted before the flag is cleared.
                await DeleteImage(invoice.Id);
                invoice.HasPhoto = false;
            }

            // A first photo sets HasPhoto, bumps the version and resets FileType to null.
            if (!invoice.HasPhoto && addedNewPhoto && !paymentOcrContext)
            {
                invoice.HasPhoto = true;
                invoice.PhotoVersion++;
                invoice.FileType = null;
            }

            invoice.SetVAT(vat);

            // A project is kept only when projects are eligible for this expense; otherwise any
            // earlier Project_Id is cleared.
            if (project != null && hasEligibleProjects)
            {
                invoice.Project_Id = project.Id;
            }
            else
            {
                invoice.Project_Id = null;
            }

            if (customFieldsValuesTosaveDic != null)
            {
                invoice.SetCustomFields(customFieldsValuesTosaveDic);
            }

            // Runs after every field is set, so the comparison uses the new values. The warning
            // returns before SyncState is set and before any save.
            if (shouldCheckDuplicatedInvoices)
            {
                var duplicatedInvoices = await GetDuplicatedInvoices(invoice);
                if (!duplicatedInvoices.IsNullOrEmpty())
                {
                    return ValidationResult.Warning(Localization.GetLocalizedString("invoice.duplicated.message"));
                }
            }

            // Set whether this is a new invoice or an update.
            invoice.SyncState = SyncState.Add;

            // When this reports a removed transaction, no toast is queued and no add or update
            // operation runs here.
            var removedTransaction = AssignAndUnassignTransactions(invoice, transactionsToAssign, dispatch);

            // An assigned workflow vehicle that is not yet approved forces Ready, overriding the
            // state computed above.
            if (SettingsHelpers.HasWorkflowByVehicles(User.CompanyConfigurationSettings) && invoice.Vehicle_Id != null)
            {
                var selectedVehicle = this.ExtendedVehicles.FirstOrDefault(v => v.Base.Id == invoice.Vehicle_Id);
                if (selectedVehicle.InternalVehicleType == InternalVehicleType.Workflow && selectedVehicle.State != VehicleState.Approved)
                {
                    invoice.State = InvoiceState.Ready;
                }
            }

            bool isFullySyncBefore = false;
            string addOrUpdateMessage = string.Empty;

            if (!removedTransaction)
            {
                addOrUpdateMessage = GetAddOrUpdateMessage(category.IsMileage(), shouldUpdate);

                // When the invoice is not validated and there is no network, an offline notice is
                // appended and the toast is shown as a popup.
                var offLinePlus = !IsValidated(needTaskFailure, invoice.State) && !Device.GetIsNetworkConnectionAvailable(Device.ApplicationContext);
                if (offLinePlus)
                {
                    addOrUpdateMessage += Localization.GetLocalizedString("invoice.notification.offline");
                }

                Device.QueueToast(addOrUpdateMessage, "", IsValidated(needTaskFailure, invoice.State) && !isFullySyncBefore ? ToastState.Success : ToastState.Warning, activity: activityForToast, showInPopup: offLinePlus);
                // Called only after the toast is queued, and only when no transaction was removed.
                PerformInvoiceAddOrUpdateOperation(shouldUpdate, invoice, dispatch);
            }

            if (invoice.Currency != null)
            {
                // The lock serializes this addition with any other code that locks the same
                // collection.
                lock (PopularCurrenciesForUser)
                {
                    PopularCurrenciesForUser.Add(invoice.Currency);
                }
            }

            // The message is empty when a transaction removal skipped the save step.
            return ValidationResult.Success(addOrUpdateMessage);
        }
    }
}
