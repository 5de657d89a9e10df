/*
 * Saves the add/edit invoice form and shows how much of an advance payment instrument an invoice
 * uses. TryProcessForm first checks whether saving is allowed. It then passes every form field and
 * selection to Current.TryAddOrUpdateInvoice in a single call. After a successful save it records
 * analytics events and processes a newly attached photo or PDF. Both methods take the value to
 * reimburse from valueToReimburseToSave when it is set, and otherwise from the edit text.
 */
using System;
using System.Threading.Tasks;
using System.Linq;
using System.Collections.Generic;
using Android.App;
using Android.Runtime;
using static NoteDeFraisPortable.Model.ViewModel;
using static Bratera.Device.IDevice;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.PerDiem;
using AlertDialog = Android.App.AlertDialog;
using Application = Android.App.Application;
using Uri = Android.Net.Uri;
using Android.Text;
using Exception = System.Exception;
using Android.Widget;
using Android.Content;
using Android.OS;
using static NoteDeFraisPortable.Model.Country;
using Android.Views;
using AndroidUri = Android.Net.Uri;
using Android.Database;
using Android.Provider;
using Android;
using Android.Content.PM;
using AndroidX.AppCompat.App;
using com.quadeVo.FormulaireAjout;
using com.quadeVo.Image;
using Bratera.Helpers;
using System.Collections.Immutable;
using Bratera.Foundations.Globalization;

namespace com.quadeVo
{
    public partial class AddInvoiceActivity : NewItemApplicationPage, View.IOnClickListener
    {

        /// <summary>
        /// Makes the to-reimburse checkbox read-only, reveals the deducted-value view and shows the
        /// instrument's currency next to it. The label's text is computed by
        /// Current.CalculateDeductedValueFromAdvance from the invoice total, the company-currency
        /// value and the previous instrument id.
        /// </summary>
        async Task SetDeductedValueToDisplay(PaymentInstrument paymentInstrument, Invoice invoice, bool useValueToReimburse)
        {
            context.UIContext.ToReimBurseCheckBox.SetReadOnly(true);
            viewDeductedValue.Visibility = ViewStates.Visible;
            advanceCurrencyLabel.Text = paymentInstrument.Currency;
      
      
            // When useValueToReimburse is false, this stays null, so the calculation gets no
            // entered reimbursement value.
            string enteredValueToReimburse = null;

            if (useValueToReimburse)
            {
                // A stored value wins over the text box. If valueToReimburseToSave is "12.50" and
                // the box shows "10", "12.50" is used. A blank or whitespace-only stored value
                // falls back to the box.
                enteredValueToReimburse = !string.IsNullOrWhiteSpace(valueToReimburseToSave) ? valueToReimburseToSave : editTextValueToReimburse.Text;
            }
      
      
            deductedValueFromAdvanceLabel.Text = await Current.CalculateDeductedValueFromAdvance(invoice, GetInvoiceTotalValue(), invoiceValueInCompanyCurrency, enteredValueToReimburse, SelectedCurrency?.Symbol, oldPaymentInstrumentId, paymentInstrument);
        }
        protected override async Task<ValidationResult> TryProcessForm(bool editMode, bool shouldCheckDuplicatedInvoices, bool ignoreVATValidation = false, bool saveAndSubmitVehicule = false, bool ignoreCIFNIFValidation = false, bool missionOrderTripWarningAlertAccepted = false)
        {
                      // While canSaveInvoice is false, saving stops with an error dialog whose
                      // message comes from the "invoice.loading.viewCalculation.message" key.
                      if(!canSaveInvoice)
                          return new ValidationResult
                          (
                              ValidationResultState.Error,
                              "exception.invoice.errorTitle",
                              Current.Localization.GetLocalizedString("invoice.loading.viewCalculation.message"),
                              true,
                              "choice.ok"
                          );

                    // A non-null result blocks the offline add or update and is returned
                    // unchanged. The check depends on whether an advance instrument is selected.
                    var offlineInvoiceAddingOrUpdatingProhibitionResult = ViewModelHelpers.ProhibitOfflineInvoiceAddingOrUpdatingIfNeeded(isSelectedAdvancePaymentInstrument());
                    if (offlineInvoiceAddingOrUpdatingProhibitionResult != null)
                        return offlineInvoiceAddingOrUpdatingProhibitionResult;

            // The code below reads existingInvoice.Value and existingInvoice.Id directly, so item
            // is expected to hold an Invoice here.
            Invoice existingInvoice = item as Invoice;

            NoteDeFraisPortable.Model.ViewModelHelpers.IsCategoryMealDifferentFromNone(Current, context.SelectedCategory);




            // An attached PDF overrides photoSource only when a path exists and the file type is
            // exactly the lowercase "pdf".
            if (!string.IsNullOrEmpty(filePdfPath) && "pdf".Equals(addedPhotoFileType))
            {
                photoSource = PhotoSource.Pdf;
            }


            // The last argument is true when the invoice's current value is zero.
            await DoShowHideRuleNotification(existingInvoice, context.SelectedSpinnerCustomFieldValuesDic, existingInvoice.Value == 0);
            // C# evaluates arguments left to right, so the out variable
            // listItemCustomVisibilitySets is filled by GetCustomFields before it is passed a few
            // arguments later. addInvoiceByOcr is fixed to false because this is the manual form.
            var result = await Current.TryAddOrUpdateInvoice(
                RunOnUiThread,
                this,
                existingInvoice,
                GetInvoiceTotalValue(),
                !string.IsNullOrWhiteSpace(valueToReimburseToSave) ? valueToReimburseToSave : editTextValueToReimburse.Text,
                invoiceValueInCompanyCurrency,
                invoiceValueInUserLocalCurrency,
                IsCellVisible(layoutValueToReimburse),
                context.SelectedCategory,
                GetSelectedReimbursementRate(),
                SelectedCurrency, context.SelectedCountry,
                EditableMissions[spinnerMission.SelectedItemPosition],
                GetSelectedPaymentInstrument(existingInvoice),
                context.SelectedProject,
                NoteDeFraisPortable.Model.ViewModel.InvoiceAttachedFilesCount,
                context.SelectedDates.SingleOrDefault(),
                pc.Text,
                editTextNote.Text,
                editTextMerchantName.Text,
                editTextMerchantCity.Text,
                editTextMerchantZipCode.Text,
                editTextMerchantVatNumber.Text,
                editTextMerchantAddress.Text,
                txtLodging.Text,
                selectedGuests,
                Current.GetCustomFields(
                    CustomFieldHelpers.GetVisibleCustomFields(context),
                    CustomFieldHelpers.GetValueFromJavaObject<CustomFieldValue>(context.SelectedCustomFieldValuesObjects),
                    context.SelectedSpinnerCustomFieldValuesDic,
                    item as Invoice,
                    out Tuple<bool?, Guid?> listItemCustomVisibilitySets
                ),
                context.GetSelectedCustomFieldValues(),
                listItemCustomVisibilitySets,
                photoSource,
                perDiemExpenses,
                selectedTransactions,
                IsToReimburse(),
                context.UIContext.BillableCheckBox.IsChecked(),
                context.UIContext.BillableCheckBox.GetSelectedSegementControlValue(),
                IsCredit(),
                addedNewPhoto,
                deletedPhoto,
                addedPhotoFileType?.ToLower(),
                vatMobileHelper.RecomputeVat(),
                editMode,
                shouldCheckDuplicatedInvoices,
                ignoreVATValidation,
                ignoreCIFNIFValidation,
                addInvoiceByOcr: false,
                exceptionAsked,
                valueToReimburseFieldEnabled,
                currentRulesResult,
                autoFillMerchantFieldsBasedOnVat,
                paymentOcrContext
            );



            // A failed result skips all the follow-up steps and is returned as is.
            if (result.IsSuccess)
            {
                // The "Invoice.Add.Manual" event is sent only for new items, not for edits.
                if (context.IsNewItem)
                    Current.Device.AppCenterTrackEvent("Invoice.Add.Manual");

                if (addedNewPhoto == true)
                {
                    Current.Device.AppCenterTrackEvent("SaveInvoice", new System.Collections.Generic.Dictionary<string, string>()
                    {
                        {"invoiceId", existingInvoice?.Id.ToString() }
                    });

                    // This GPS data is attached both to the PDF save and to the upload queue
                    // entry.
                    GpsData gpsData = GetGpsDataFromLocation(BaseActivity.Location);

                    // In a payment OCR context, no image is saved or queued here.
                    if (!paymentOcrContext)
                    {
                        // Unlike the earlier photoSource check, this compares the file type
                        // without lowercasing it.
                        if (!string.IsNullOrEmpty(filePdfPath) && addedPhotoFileType.Equals("pdf"))
                        {
                            await ImageTools.SaveDataFromPdfFile(false, filePdfPath, this, null, existingInvoice, null, gpsData: gpsData);
                        }

                        // The images are processed before the invoice is queued for upload, so the
                        // queued entry follows the image handling.
                        await ProcessActivityResultWithImages(1, Result.Ok, null, this, SetImage);

                        Current.QueueImageForUpload(existingInvoice.Id, gpsData, false);
                    }
                }
            }

                return result;

        }
    }
}
