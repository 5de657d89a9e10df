/*
 * The general expense save takes the form's values in the order its caller uses and returns
 * CheckNewInvoice's task unchanged. It does not await or keep any state of its own, so the caller
 * gets that check's ValidationResult directly. The mileage overload in ViewModel.MileageSave.cs
 * calls this method by name for its optional arguments. Those optional arguments therefore have to
 * keep their names, or that caller stops compiling. The defaults mean a plain expense is saved
 * without VAT, mileage, per diem, vehicle, guests or transactions unless these are passed.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Bratera.Common.Taxes;
using Bratera.Service.Common;
using Bratera.Service.Common.Model.Mileages;
using NoteDeFraisPortable.Model.PerDiem;

namespace NoteDeFraisPortable.Model
{
    public partial class ViewModel
    {
        /// <summary>
        /// Checks the values entered for an expense and, when they hold, saves the expense (added, or updated
        /// when shouldUpdate) and queues it for the server: CheckNewInvoice does the work.
        /// </summary>
        public Task<ValidationResult> TryAddOrUpdateInvoice(
            Action<Action> dispatch,
            Invoice invoice,
            string name,
            string value,
            PaymentInstrument paymentInstrument,
            Mission mission,
            Category category,
            DateTime? dateInvoice,
            Currency currency,
            string convertedValueStr,
            string invoiceValueInLocalCurrency,
            string description,
            string merchantName,
            Country merchantCountry,
            string merchantCity,
            string merchantZipCode,
            string merchantVatNumber,
            string merchantAddress,
            Project project,
            int? attachedFilesCount,
            bool toReimburse,
            bool? isBillable,
            bool isCredit,
            bool addedNewPhoto,
            bool deletedPhoto,
            bool shouldUpdate,
            string addedPhotoFileType,
            bool shouldCheckDuplicatedInvoices,
            List<CustomFieldValue> selectedCustomFieldValues,
            bool ignoreVATValidation = false,
            bool ignoreCIFNIFValidation = false,
            VAT vat = null,
            MileageExpenses mileageExpenses = null,
            PerDiemExpenses perDiemExpenses = null,
            Guid? vehicle_id = null,
            List<Guest> contacts = null,
            List<Transaction> transactionsToAssign = null,
            Dictionary<Guid, string> customFieldsValuesTosaveDic = null,
            Tuple<bool?, Guid?> customFieldValueProjectId = null,
            decimal? valueToReimburse = null,
            decimal? computedValueToReimburse = null,
            decimal? reimbursementRate = null,
            object activityForToast = null,
            decimal? units = null,
            PhotoSource? photoSource = null,
            DateTime? fakeNowFromUT = null,
            bool exceptionAsked = false,
            bool paymentOcrContext = false)
        {
            // Every argument is passed by position, so each one must stay in CheckNewInvoice's own
            // parameter order. Many neighbouring parameters share a type (bool, string, decimal?),
            // so a value moved to the wrong slot still compiles and is checked as something else.
            // The object use type is always default(ObjectUseType). The literal nulls and falses
            // fill parameters this form has no input for. valueToReimburse and
            // computedValueToReimburse travel separately here, while the mileage overload sets
            // both to the same value.
            return CheckNewInvoice(invoice, category, units, value, currency, isCredit, isBillable, toReimburse, contacts,
                default(ObjectUseType), merchantCountry, paymentInstrument, vat, transactionsToAssign,
                attachedFilesCount, project, ignoreCIFNIFValidation, ignoreVATValidation,
                mission, vehicle_id, addedNewPhoto, deletedPhoto, invoiceValueInLocalCurrency, dateInvoice,
                merchantName, merchantVatNumber, name, description, merchantAddress, merchantZipCode, merchantCity,
                reimbursementRate, valueToReimburse, computedValueToReimburse, convertedValueStr,
                shouldCheckDuplicatedInvoices, null, null,
                shouldUpdate, mileageExpenses, perDiemExpenses,
                customFieldValueProjectId, customFieldsValuesTosaveDic, selectedCustomFieldValues,
                activityForToast, false, photoSource, exceptionAsked, null,
                null, fakeNowFromUT, null, null, addedPhotoFileType, paymentOcrContext, false, null, dispatch, null);
        }
    }
}
