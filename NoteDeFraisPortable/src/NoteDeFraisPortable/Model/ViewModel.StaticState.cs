/*
 * Holds static state shared by every ViewModel instance and the checks that back the edit and send
 * pages. Pages store their selections, navigation flags, list filters and not-yet-saved
 * attachments in static properties, which stay visible to whichever page reads them next until
 * something resets them. The instance methods compare edited form values with the stored user,
 * mission, contact or invoice to decide whether anything changed, validate the settings text
 * boxes, work out the amount to reimburse under a category's rules, and turn an invoice issue into
 * a localized message.
 */
using Acr.UserDialogs;
using Bratera.Common.Taxes;
using Bratera.Device;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Foundations.Logger;
using Bratera.Helpers;
using Bratera.Mobile;
using Bratera.Service.Common;
using Bratera.Service.Common.Model;
using Newtonsoft.Json;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model.Payment;
using SQLite.Net;
using System;
using System.Buffers;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.ComponentModel;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

using Transaction = NoteDeFraisPortable.Model.Transaction;
using Application = Xamarin.Forms.Application;

namespace NoteDeFraisPortable.Model
{
    public partial class ViewModel : BindableObject, IViewModel
    {
        private static object objectToLock = new object();

        /// <summary>
        /// Nullable, so a count of zero is distinct from no count having been stored; it starts as
        /// null.
        /// </summary>
        private static int? virtualCardAttachedFilesCount = null;

        /// <summary>
        /// Starts with an empty handler, so raising the event never needs a null check even when no
        /// page has subscribed.
        /// </summary>
        public static event PropertyChangedEventHandler AttachedFilesCountChanged = (_, __) => { };

        public static int NotificationId { get; set; } = -1;

        /// <summary>
        /// These static selections all start as null, so a reader has to handle the case where no
        /// page has set them yet.
        /// </summary>
        public static Currency SelectedCurrencyFromXamlForms { get; set; } = null;
        public static Country SelectedCountryFromXamlForms { get; set; } = null;
        public static Project SelectedProjectFromXamlForms { get; set; } = null;
        public static PaymentInstrument SelectedPaymentInstrumentFromXamlForms { get; set; } = null;
        public static List<Guest> SelectedCoworkersFromXamlForms { get; set; } = null;
        public static List<Transaction> SelectedTransactionsFromXamlForms { get; set; } = null;
        public static Contact NewContactFromXamlForms { get; set; } = null;
        public static GoogleMapsData SelectedAddress { get; set; } = null;
        public static GoogleMapsData SelectedDepartureAddress { get; set; } = null;
        public static bool IsConnectionAvailable { get; set; } = true;
        public static bool IsBrateraCardNotificationNavigation { get; set; } = false;
        public static bool IsWorkflowNotificationNavigation { get; set; } = false;

        public static bool IsBrateraCardRequestFirstBudgetNavigation { get; set; } = false;
        public static bool IsBrateraCardAcceptInvitationNavigation { get; set; } = false;
        public static Uri BrateraCardAcceptInvitationUrl { get; set; } = null;

        public static string InvoiceImagePath { get; set; } = null;
        public static string AddressOffline { get; set; } = null;

        public static bool IsShowInvoicePictureDetailIcon { get; set; } = false;

        public static MissionStateFilter SelectedMissionOrderFilter { get; set; } = MissionStateFilter.None;

        /// <summary>
        /// The invoice list starts on the in-progress filter, while both mission filters start on
        /// None.
        /// </summary>
        public static InvoiceStateFilter SelectedFilter { get; set; } = InvoiceStateFilter.InProgress;

        public static MissionStateFilter SelectedMissionFilter { get; set; } = MissionStateFilter.None;

        /// <summary>
        /// Attachments for elements that are not saved yet, grouped by the element type; it is a
        /// plain Dictionary, and nothing in this file takes a lock around it.
        /// </summary>
        public static Dictionary<Type, List<Tuple<byte[], string, long, Guid, PhotoSource>>> NewElementAttachedFilesInMemory { get; set; } = new Dictionary<Type, List<Tuple<byte[], string, long, Guid, PhotoSource>>>();

        public static Dictionary<Guid, PaymentOcrReceiptState> InvoicesInPaymentOcr { get; set; } = new Dictionary<Guid, PaymentOcrReceiptState>();

        public static InternalVehicleType SelectedVehicleFilter { get; set; } = InternalVehicleType.NotSet;

        private static readonly object _syncTagAssignmentsLock = new object();

        private static readonly object _projectsLock = new object();

        private static System.Threading.ReaderWriterLock attachedFileWriterLock = new ReaderWriterLock();

        /// <summary>
        /// One ReaderWriterLockSlim per string key, kept apart from the single process-wide
        /// ReaderWriterLock above.
        /// </summary>
        private static Dictionary<string, ReaderWriterLockSlim> fileAccessSemaphoreLockDict { get; set; } = new Dictionary<string, ReaderWriterLockSlim>();

        public bool IsSettingsModified(LoginResult user, string userFirstName, string userLastName, string userAddress, string userZipCode,
            string userPhoneNumber, string userFaxNumber, string userLanguage, Guid? defaultProjectId, bool defaultToReimburse, bool autoCrop)
        {
            var selectedProjectId = string.Empty;
            // Any profile field that differs means a change, and so does a missing or empty
            // ToReimburse or AutoCrop setting. A bool's ToString gives "True" or "False", so the
            // comparison ignores case: a stored "true" matches defaultToReimburse = true.
            if (StringsAreDifferent(user.FirstName, userFirstName) || StringsAreDifferent(user.LastName, userLastName) || StringsAreDifferent(user.Address, userAddress) || StringsAreDifferent(user.ZipCode, userZipCode)
                || StringsAreDifferent(user.PhoneNumber, userPhoneNumber) || StringsAreDifferent(user.FaxNumber, userFaxNumber) || StringsAreDifferent(user.Language, userLanguage)
                    || user.UserConfigurationSettings == null || !user.UserConfigurationSettings.TryGetValue("ToReimburse", out var toReimburse) || string.IsNullOrEmpty(toReimburse)
                    || !toReimburse.Equals(defaultToReimburse.ToString(), StringComparison.OrdinalIgnoreCase) || !user.UserConfigurationSettings.TryGetValue("AutoCrop", out var autocropUser) || string.IsNullOrEmpty(autocropUser) || !autocropUser.Equals(autoCrop.ToString(), StringComparison.OrdinalIgnoreCase))
                return true;

            // The project setting is compared only when HasAnyAssignableProject returns true and a
            // default project exists, either in the settings or as defaultProjectId. A stored
            // ProjectId that is missing, blank or different from defaultProjectId counts as a
            // change.
            bool isGuestPage = this.HasAnyAssignableProject();
            var projectDefaultValue = SettingsHelpers.GetProjectDefaultValue(user.CompanyConfigurationSettings, user.UserConfigurationSettings);
            return isGuestPage && (projectDefaultValue != null || defaultProjectId != null)
                               && (!user.UserConfigurationSettings.TryGetValue("ProjectId", out selectedProjectId) || string.IsNullOrWhiteSpace(selectedProjectId) || !selectedProjectId.Equals(defaultProjectId?.ToString(), StringComparison.OrdinalIgnoreCase));
        }

        public bool IsMissionModified(Mission mission, string newName, string newBudget, string newDescription)
        {
            // Read-only missions never report a change. The budget is compared only when the
            // mission already has one, and a new budget that does not parse counts as a change:
            // with Budget 100, an input of "abc" returns true.
            if (mission.IsReadOnly)
                return false;
            else
                return StringsAreDifferent(mission.Name, newName) || (mission.Budget.HasValue && (!this.TryParseDecimal(newBudget, out var value) || mission.Budget.Value != value)) ||
                    StringsAreDifferent(mission.Description, newDescription);
        }

        public bool IsContactModified(Contact contact, ContactCompany contactCompany, string firstName, string lastName, string role, string email, string contactPhone, bool shareContact, bool externalContact, string companyName, string companyStreet, string companyCity, string companyZipCode, string companyPhone, string companyWebsite)
        {
            // For a new contact, any non-empty field counts as a change, including the website.
            if (contact == null)
                return !(string.IsNullOrEmpty(firstName) && string.IsNullOrEmpty(lastName) && string.IsNullOrEmpty(role) && string.IsNullOrEmpty(email) && string.IsNullOrEmpty(contactPhone)
                    && string.IsNullOrEmpty(companyName) && string.IsNullOrEmpty(companyStreet) && string.IsNullOrEmpty(companyCity) && string.IsNullOrEmpty(companyZipCode) && string.IsNullOrEmpty(companyPhone)) || !string.IsNullOrEmpty(companyWebsite);
            else
                return StringsAreDifferent(contact.FirstName, firstName) || StringsAreDifferent(contact.LastName, lastName) || StringsAreDifferent(contact.Role, role) || StringsAreDifferent(contact.Mail, email)
                    || StringsAreDifferent(contact.PhoneNumbersStr, contactPhone) || contact.IsShared != shareContact || contact.IsCoworker == externalContact
                    || ((contactCompany == null || StringsAreDifferent(contactCompany.Name, companyName) || StringsAreDifferent(contactCompany.Address, companyStreet) || StringsAreDifferent(contactCompany.City, companyCity)
                        || StringsAreDifferent(contactCompany.ZipCode, companyZipCode) || StringsAreDifferent(contactCompany.PhoneNumbersStr, companyPhone) || StringsAreDifferent(contactCompany.WebSite, companyWebsite))
                            && (contactCompany != null || !(string.IsNullOrEmpty(companyName) && string.IsNullOrEmpty(companyStreet) && string.IsNullOrEmpty(companyCity) && string.IsNullOrEmpty(companyZipCode) && string.IsNullOrEmpty(companyPhone))
                                || !string.IsNullOrEmpty(companyWebsite)));
        }

        public bool IsInvoiceModified(Invoice invoice, bool addNewPhoto, bool deletedPhoto, string newName, string newValue, string newCurrency, string newDateStr, Category newCategory, Mission newMission, string newMerchantName, PaymentInstrument newPaymentInstrument, bool toReimburse, bool isBillable, Project newProject, List<Guest> selectedGuests, string newCountry,
            string newCity, string newZipCode, string newAddress, string newMerchantVatNumber, string newDescription, string vatStr, string vatRateStr,
            Dictionary<Guid, string> newCustomFieldsValuesTosaveDic)
        {
            // Read-only invoices and those whose extended invoice is of subscription use type
            // never report a change.
            if (invoice.IsReadOnly || invoice.ExtendedInvoice != null && invoice.ExtendedInvoice.IsSubscriptionUseType())
                return false;
            // The TryParse results are ignored, so an input that does not parse is compared using
            // whatever value TryParseDecimal writes to its out parameter.
            this.TryParseDecimal(newValue, out decimal value);
            this.TryParseDecimal(vatStr, out decimal vatValue);
            this.TryParseDecimal(vatRateStr, out decimal vatRate);
            DateTime? date = ViewModelHelpers.TryFromLocalizedShortDateString(newDateStr);
            var vatInput = invoice.GetVAT();
            var mealDetails = GetMealDetails(invoice);
            // Most comparisons are lenient. A missing stored date, country, currency, category or
            // payment instrument, or a missing new category, mission, project or instrument,
            // counts as unchanged. A stored value that has no value is unchanged only while
            // newValue is empty, and guests are compared only through CoworkersCountStr.
            if (!StringsAreDifferent(invoice.Name, newName) && (invoice.Value.HasValue || string.IsNullOrEmpty(newValue)) && (!invoice.Value.HasValue || invoice.Value.Value == value)
                && !StringsAreDifferent(invoice.MerchantCity, newCity) && !StringsAreDifferent(invoice.MerchantZipCode, newZipCode) && !StringsAreDifferent(invoice.MerchantVatNumber, newMerchantVatNumber)
                && !StringsAreDifferent(invoice.MerchantAddress, newAddress) && !StringsAreDifferent(invoice.Description, newDescription)
                && (!invoice.GetDateInvoice().HasValue || !date.HasValue || DateTime.Compare(invoice.GetDateInvoice().Value.Date, date.Value) == 0) && invoice.GetIsToReimburse() == toReimburse
                && invoice.GetIsBillable() == isBillable && CoworkersCountStr(invoice.GetGuests()) == CoworkersCountStr(selectedGuests)
                && (invoice.MerchantCountry == null || !StringsAreDifferent(invoice.MerchantCountry, newCountry)) && (invoice.Currency == null || invoice.Currency == newCurrency)
                && ((newCategory == null || invoice.Category_Id == null || invoice.Category_Id == newCategory.Id) && (!(invoice.Mission_Id != Guid.Empty) || newMission == null || invoice.Mission_Id == newMission.Id)
                && (newProject == null || invoice.Project_Id == newProject.Id) && !StringsAreDifferent(invoice.MerchantName, newMerchantName)
                && (invoice.PaymentInstrument_Id == null || newPaymentInstrument == null || invoice.PaymentInstrument_Id == newPaymentInstrument.Id)) && !deletedPhoto
                && ((!addNewPhoto || invoice.Source == InvoiceSource.BrateraCard) && (vatInput == null || vatInput.GetComputedTVA() == vatValue) && (vatInput != null || !(vatValue < 0))
                && (vatInput == null || vatInput.GetAvgRate(value) == vatRate) && (vatInput != null || !(vatRate < 0)) && !AreDictionariesDifferent(invoice.GetCustomFields(), newCustomFieldsValuesTosaveDic)))
                return false;

            return true;
        }

        public bool IsValidatedSettings(ValidationResult result, ITextBox firstName, ITextBox lastName, ITextBox address, ITextBox zipCode, object activity = null)
        {
            // The out parameter result is overwritten by each validator. &= on bool does not
            // short-circuit, so all four validators run and every text box receives its own Valid
            // or Error state even after an earlier field fails.
            bool userFirstNameIsValid = TryValidateUserFirstNameOrLastName(firstName.Text, isFirstName: true, out result);
            SetInvalidInput(result, firstName);
            userFirstNameIsValid &= TryValidateUserFirstNameOrLastName(lastName.Text, isFirstName: false, out result);
            SetInvalidInput(result, lastName);
            userFirstNameIsValid &= TryValidateUserAddress(address.Text, out result);
            SetInvalidInput(result, address);
            userFirstNameIsValid &= TryValidateUserZipCode(zipCode.Text, out result);
            SetInvalidInput(result, zipCode);
            // A single message is shown for the whole form, passing activity through to the device
            // call.
            if (!userFirstNameIsValid)
                this.Device.ShowInvalidInputMessage(this.Localization.GetLocalizedString("setting.form.errorUpdate"), activity);
            return userFirstNameIsValid;
        }

        public void SetInvalidInput(ValidationResult result, ITextBox textBox)
        {
            textBox.SetValid(result.IsSuccess ? TextBoxValidity.Valid : TextBoxValidity.Error);
        }

        /// <summary>
        /// Returns null when there is no budget, or when invoiceValue is non-empty and does not
        /// parse. An empty invoiceValue is treated as 0.
        /// </summary>
        private async Task<Tuple<decimal?, string>> GetValueToReimburseForRules(string invoiceValue, decimal? budget, decimal? units, decimal? invoiceValueToReimburse, RulesResult? rulesResult, Category category, decimal? rate, string mileageOccurenceInt, DateTime? invoicedate = null, bool? exceptionAsked = null, List<Guest>? invoiceCoworkers = null)
        {
            int occurenceInt;
            decimal invoiceValueDecimal = 0;
            if (budget.HasValue && (invoiceValue.IsNullOrEmpty() || TryParseDecimal(invoiceValue, out invoiceValueDecimal)))
            {
                var valueToreimburseCurrency = rulesResult?.Currency;
                // Without rules the budget is used once. With rules, the category turns the
                // supplied units into a multiplier.
                var unitsBudget = rulesResult == null ? 1 : category.GetUnits(units);
                decimal valueToReimburse;

                if (RulesHelpers.DoesRuleHasIntervals(rulesResult?.RuleType, rulesResult?.RuleIntervals))
                {
                    // Interval rules are always expressed in the user's currency. The party size
                    // counts the user plus each coworker, so two coworkers give 3.
                    valueToreimburseCurrency = User.Currency;
                    var invoiceGuests = invoiceCoworkers.IsNullOrEmpty() ? 1 : invoiceCoworkers.Count + 1;
                    valueToReimburse = rulesResult.RuleIntervals.GetValueToReimburseFromRuleWithIntervals(invoiceGuests);
                }
                else
                {
                    // A non-mileage invoice is converted between the user's currency and the
                    // rule's currency when they differ. A null conversion result becomes 0.
                    if (rulesResult != null && !category.IsMileage() &&
                        !rulesResult.Currency.Equals(User.Currency, StringComparison.OrdinalIgnoreCase))
                        invoiceValueDecimal = (await ConvertValue(User.Currency, invoicedate, invoiceValue, rulesResult.Currency)).GetValueOrDefault();

                    valueToReimburse = unitsBudget * budget.Value;

                    // A negative invoice value makes a positive allowance negative as well.
                    valueToReimburse = invoiceValueDecimal < 0 && valueToReimburse > 0 ? -valueToReimburse : valueToReimburse;

                    if (rulesResult != null && (rulesResult.RuleType is null or RuleType.ReimbursableByCeiling))
                    {
                        // For mileage under a non-amount unit, the allowance becomes budget ×
                        // occurrences × rate. For example, a budget of 0.5, an occurrence count of
                        // "2" and a rate of 100 give 100.
                        if (rulesResult.RuleUnit is not null and not RuleUnitEnum.Amount && category.IsMileage() && rate.HasValue &&
                            TryParseInt(mileageOccurenceInt, out occurenceInt))
                        {
                            valueToReimburse = budget.Value * occurenceInt * rate.Value;
                        }

                        // Caps the allowance at the invoice amount. With a budget of 20 and units
                        // of 2, an invoice of 25 gives Math.Min(40, 25) = 25.
                        valueToReimburse = Math.Min(valueToReimburse, Math.Abs(invoiceValueDecimal));
                    }
                }

                // When the rule allows exceptions and one was asked for, the requested amount
                // replaces the computed one after conversion. The returned currency is left
                // unchanged.
                if (DoesRuleAllowExceptions(rulesResult) && invoiceValueToReimburse.HasValue && exceptionAsked.HasValue && exceptionAsked.Value)
                    valueToReimburse = (await ConvertValue(User.Currency, invoicedate, invoiceValueToReimburse.ToString(),
                        rulesResult.Currency)).GetValueOrDefault();

                return new Tuple<decimal?, string>(valueToReimburse, valueToreimburseCurrency);
            }

            return null;
        }

        public string? GetInvoiceProblem(InvoiceIssueTypeEnum invoiceProblem, ExtendedInvoice? invoice)
        {
            switch (invoiceProblem)
            {
                case InvoiceIssueTypeEnum.MandatoryCFforExternalContact:
                    return Localization.GetLocalizedString("quickSend.page.mandatoryCFforExternalContact");
                case InvoiceIssueTypeEnum.MandatoryCFforVehicle:
                    return Localization.GetLocalizedString("quickSend.page.mandatoryCFforVehicle");
                // The when clause is checked first. An invoice that is Uploaded or Ready gets the
                // "not ready" text, while any other state, or a null invoice, falls through to the
                // "already done" text with the lowercased state name.
                case InvoiceIssueTypeEnum.InvoiceStateNotReady when invoice?.State is InvoiceState.Uploaded or InvoiceState.Ready:
                    return Localization.GetLocalizedString("quickSend.page.notReady");
                case InvoiceIssueTypeEnum.InvoiceStateNotReady:
                    return Localization.GetLocalizedString("quickSend.page.alreadyDone", invoice?.StateStr?.ToLowerInvariant());
                case InvoiceIssueTypeEnum.PendingTransaction:
                    return Localization.GetLocalizedString("invoice.transaction.waiting");
            }

            // Any other issue is looked up under a key built from the enum name. The result is
            // used only when it is non-empty and differs from the key itself, because an equal
            // result is treated as having no translation.
            var invoiceProblemfromdB = "invoice.issues." + invoiceProblem.ToString();
            var invoiceProblemLocal = Localization.GetLocalizedString(invoiceProblemfromdB);
            if (!invoiceProblemLocal.IsNullOrEmpty() && !invoiceProblemfromdB.Equals(invoiceProblemLocal))
            {
                return invoiceProblemLocal;
            }

            // Without a translation, an invoice that sits in the default mission gets the "already
            // assigned" text. Anything else returns an empty string, not null.
            if (invoice != null && invoice.Mission_Id.Equals(ExtendedMissions.FirstOrDefault(m => m.MissionType == MissionType.Default)?.Id))
            {
                return Localization.GetLocalizedString("quickSend.page.alreadyAssigned");
            }

            return string.Empty;
        }
    }
}
