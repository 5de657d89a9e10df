using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Bratera.Common.Taxes;
using Bratera.Device;
using Bratera.Service.Common;
using NoteDeFraisPortable.Model.PerDiem;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// What the Android expense forms ask the ViewModel.
    /// </summary>
    public partial class ViewModel
    {
        /// <summary>
        /// The setting that keeps the user's "do not show again" for the notice of a receipt not read by OCR.
        /// </summary>
        public const string ShowNoOCRMessageKey = nameof(ShowNoOCRMessageKey);

        /// <summary>
        /// The payment instrument field is shown unless the category hides it.
        /// </summary>
        public static bool ShouldShowPaymentInstrument(IEnumerable<string> hiddenFieldsForAllCategories, Country country, Category category, IViewModel model)
        {
            return category == null || model.FieldState(category, country, nameof(FieldsState.InvoicePaymentInstrument), hiddenFieldsForAllCategories) != FieldStateEnum.Hidden;
        }

        /// <summary>
        /// A shown personal or professional payment instrument decides whether the expense is to
        /// be reimbursed (see DefaultIsToReimburse), so the user can't change it then.
        /// </summary>
        public static void CheckReimbursableCheckBoxIfNeeded(ref bool isShownPaymentInstrument, PaymentInstrumentAccountType? accountType, IEnumerable<string> hiddenFieldsForAllCategories,
            Country country, Category category, Action<bool> setToReimburseReadOnly, IViewModel model)
        {
            isShownPaymentInstrument = ShouldShowPaymentInstrument(hiddenFieldsForAllCategories, country, category, model);
            setToReimburseReadOnly?.Invoke(isShownPaymentInstrument
                && (accountType == PaymentInstrumentAccountType.Personal || accountType == PaymentInstrumentAccountType.Professional));
        }

        /// <summary>
        /// The value to reimburse in the user's local currency, from the amounts the form shows as
        /// text; 0 when one of them is missing.
        /// </summary>
        public static decimal ComputeValueToReimburseInLocalCurrency(decimal valueToReimburseInCurrency, string invoiceValueInCurrency, string invoiceValueInLocalCurrency)
        {
            decimal valueInCurrency = 0, valueInLocalCurrency = 0;
            if (!string.IsNullOrWhiteSpace(invoiceValueInCurrency))
                Current.TryParseDecimal(invoiceValueInCurrency, out valueInCurrency);
            if (!string.IsNullOrWhiteSpace(invoiceValueInLocalCurrency))
                Current.TryParseDecimal(invoiceValueInLocalCurrency, out valueInLocalCurrency);

            return InvoicesHelpersExtenstions.ComputeValueToReimburseInLocalCurrency(valueToReimburseInCurrency, valueInCurrency, valueInLocalCurrency, Current.User?.GetLocalCurrency());
        }

        /// <summary>
        /// The given mail, or else the one kept on the device at the last login.
        /// </summary>
        public static string GetUserMailFromLocalSettingsIfNeeded(IDevice device, string currentUserMail)
        {
            return string.IsNullOrWhiteSpace(currentUserMail) ? device?.GetSetting(UserNameSettingKey) : currentUserMail;
        }

        /// <summary>
        /// The attached files still waiting in the upload queue.
        /// </summary>
        public IEnumerable<AttachedFileUploadRequest> Attachments
        {
            get
            {
                return GetAttachedFilesUploadQueue()?.Values.SelectMany(requests => requests) ?? Enumerable.Empty<AttachedFileUploadRequest>();
            }
        }

        /// <summary>
        /// Keeps the custom field values the user chose on the receipt being edited.
        /// </summary>
        public void SetCustomFieldContentAfterValueChanged(IWithCustomFields elementWithCustomFields, Dictionary<Guid, CustomFieldValue> customFieldValues, bool shouldSetValue)
        {
            if (elementWithCustomFields is Invoice invoice)
                invoice.CustomFieldsValuesDic = customFieldValues;
        }

        /// <summary>
        /// The form the Android receipt form saves with (its own argument order): saved by the
        /// main form (ViewModel.Invoices.cs). The amount to reimburse counts only when its field is shown;
        /// the OCR, field-state, rules and auto-fill arguments have no counterpart in the check and are not used.
        /// </summary>
        public Task<ValidationResult> TryAddOrUpdateInvoice(Action<Action> dispatch, object activityForToast, Invoice invoice, string value, string valueToReimburseStr,
            string convertedValueStr, string invoiceValueInLocalCurrency, bool isValueToReimburseVisible, Category category, decimal? reimbursementRate,
            Currency currency, Country merchantCountry, Mission mission, PaymentInstrument paymentInstrument, Project project, int? attachedFilesCount,
            DateTime? dateInvoice, string name, string description, string merchantName, string merchantCity, string merchantZipCode,
            string merchantVatNumber, string merchantAddress, string unitsStr, List<Guest> contacts, Dictionary<Guid, string> customFieldsValuesTosaveDic,
            List<CustomFieldValue> selectedCustomFieldValues, Tuple<bool?, Guid?> customFieldValueProjectId, PhotoSource? photoSource,
            PerDiemExpenses perDiemExpenses, List<Transaction> transactionsToAssign, bool toReimburse, bool isBillableChecked, bool? isBillableSelection,
            bool isCredit, bool addedNewPhoto, bool deletedPhoto, string addedPhotoFileType, VAT vat, bool shouldUpdate, bool shouldCheckDuplicatedInvoices,
            bool ignoreVATValidation, bool ignoreCIFNIFValidation, bool addInvoiceByOcr, bool exceptionAsked, bool valueToReimburseFieldEnabled,
            RulesResult rulesResult, object autoFillMerchantFieldsBasedOnVat, bool paymentOcrContext)
        {
            decimal? valueToReimburse = null;
            if (isValueToReimburseVisible && TryParseDecimal(valueToReimburseStr, out var parsedValueToReimburse))
                valueToReimburse = parsedValueToReimburse;
            decimal? units = null;
            if (!string.IsNullOrWhiteSpace(unitsStr) && TryParseDecimal(unitsStr, out var parsedUnits))
                units = parsedUnits;

            return TryAddOrUpdateInvoice(dispatch, invoice, name, value, paymentInstrument, mission, category, dateInvoice, currency, convertedValueStr,
                invoiceValueInLocalCurrency, description, merchantName, merchantCountry, merchantCity, merchantZipCode, merchantVatNumber, merchantAddress,
                project, attachedFilesCount, toReimburse, isBillableSelection ?? isBillableChecked, isCredit, addedNewPhoto, deletedPhoto, shouldUpdate,
                addedPhotoFileType, shouldCheckDuplicatedInvoices, selectedCustomFieldValues, ignoreVATValidation, ignoreCIFNIFValidation, vat,
                perDiemExpenses: perDiemExpenses, contacts: contacts, transactionsToAssign: transactionsToAssign, customFieldsValuesTosaveDic: customFieldsValuesTosaveDic,
                customFieldValueProjectId: customFieldValueProjectId, valueToReimburse: valueToReimburse, reimbursementRate: reimbursementRate,
                activityForToast: activityForToast, units: units, photoSource: photoSource, exceptionAsked: exceptionAsked, paymentOcrContext: paymentOcrContext);
        }

        public void SetCustomFieldContentAfterProjectChanged(IWithCustomFields elementWithCustomFields, Dictionary<Guid, CustomFieldValue> customFieldValues, bool shouldSetValue)
        {
            SetCustomFieldContentAfterValueChanged(elementWithCustomFields, customFieldValues, shouldSetValue);
        }
    }
}
