/*
 * Event handlers and helpers of the invoice form activity: they open, hide or capture the invoice
 * photo, reload the form when the stored invoice changes or OCR processing reports a new state,
 * and react to connectivity changes. They also recompute currency conversion, the exchange-rate
 * alert and the deducted value. They share the activity's fields: item, the photo flags,
 * isExchangeRateDifferentFromDefault, initialExchangeRate and lastTransactionsTuple.
 * DoConvertCurrencyAndDisplay sets initialExchangeRate before it calls
 * CheckIfTheExchangeRateIsHigherThanDefault, which reads that value for its alert text.
 */
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Bratera.Device;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Foundations.Globalization;
using Bratera.Helpers;
using NoteDeFraisPortable;
using NoteDeFraisPortable.Device;
using NoteDeFraisPortable.Extensions;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Mobile.Utils.Device;
using NoteDeFraisPortable.Model;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using ImageView = Android.Widget.ImageView;
using Uri = Android.Net.Uri;

namespace com.quadeVo
{
    public partial class AddInvoiceActivity : FormulaireAjout.NewItemApplicationPage, View.IOnClickListener
    {
        /// <summary>
        /// Chooses one of three paths: open the full-screen viewer, explain that the image is
        /// hidden, or start a new capture.
        /// </summary>
        private async void ShowInvoicePhoto()
        {
            Invoice invoice = item as Invoice;
            // Returns without doing anything when item is null or is not an Invoice.
            if (invoice == null)
                return;

            // Read-only invoices turn on the detail icon before any branch runs, whether or not a
            // photo exists.
            if (invoice.IsReadOnly)
                ViewModel.IsShowInvoicePictureDetailIcon = true;

            // A freshly added photo is enough to open the viewer, even when the stored invoice has
            // no photo or access rules would hide it.
            if (addedNewPhoto || (invoice.HasPhoto && !deletedPhoto && ViewModel.Current.AllowedToSeeInvoiceImage(invoice.PhotoSource)))
            {
                Intent intent = new Intent(this, typeof(com.quadevo.bratera.ImageFullScreenActivity));
                intent.PutExtra("ImagePath", await GetTempPath(invoice));
                // The invoice travels to the viewer as a JSON string, so the other activity works
                // on a serialized copy.
                intent.PutExtra("Invoice", SerializationHelpers.ToSerializedString(invoice, SerializationType.Json, false));
                intent.PutExtra("AddedNewPhoto", addedNewPhoto);
                // The PDF path is sent only for a new file whose type equals "pdf" exactly, since
                // this comparison is case-sensitive.
                if (addedNewPhoto && addedPhotoFileType.Equals("pdf"))
                    intent.PutExtra("PdfPath", filePdfPath);
                if (addedNewPhoto && !string.IsNullOrEmpty(addedPhotoFileType))
                    intent.PutExtra("PhotoType", addedPhotoFileType);
                StartActivity(intent);
            }
            else if (invoice.HasPhoto && !deletedPhoto && !ViewModel.Current.AllowedToSeeInvoiceImage(invoice.PhotoSource))
            {
                string title = ViewModel.Current.Localization.GetLocalizedString("invoice.hiddenImage.title");
                string message = ViewModel.Current.Localization.GetLocalizedString("invoice.hiddenImage.message");
                ViewModel.Current.Device.ShowMessage(title, message, this, null, false);
            }
            else
            {
                // Reached when there is no photo, or it was deleted and no new one was added.
                ViewModel.InvoiceIdForNavigation = invoice.Id;
                BaseActivity.TakePicture(this, false, null, FastScanType.None, invoice?.Id.ToString());
            }
        }

        /// <summary>
        /// Parses the default rate for the selected currency into the local currency at the picked
        /// date, and also parses the rate the user entered. The alert shows only when fraud
        /// detection is on, values in currency may be edited, and the comparison says Higher.
        /// Otherwise the alert is hidden with an empty text.
        /// </summary>
        private async Task CheckIfTheExchangeRateIsHigherThanDefault(Invoice invoice)
        {
            decimal defaultRate;
            decimal enteredRate;
            string defaultRateValue = await ViewModel.Current.GetDefaultRate(SelectedCurrency, ViewModel.Current.User.GetLocalCurrency(), GetPickDateAsDateTime());
            ViewModel.Current.TryParseDecimal(defaultRateValue, out defaultRate);
            ViewModel.Current.TryParseDecimal(editTextConversionRate.Text, out enteredRate);
            ExchangeRateComparisonResult comparison = CompareExchangeRateToDefault(defaultRate, enteredRate);

            if (SettingsHelpers.HasFraudDetection(ViewModel.Current.CompanySettings) &&
                SettingsHelpers.CanUpdateValueInCurrency(ViewModel.Current.CompanySettings) &&
                comparison == ExchangeRateComparisonResult.Higher)
            {
                ShowOrHideLabelAlert(lblAlert, true,
                    ViewModel.Current.Localization.GetLocalizedString("invoice.conversionRate.message", initialExchangeRate ?? defaultRate));
            }
            else
                ShowOrHideLabelAlert(lblAlert, false, "");
        }

        /// <summary>
        /// Reloads the invoice by id. When it is found, it fills the form with the OCR fields
        /// first, then reinitializes the local item, then reruns start-up logic with the reloaded
        /// invoice.
        /// </summary>
        public async void Current_ItemProcessingStateChanged()
        {
            Invoice currentInvoice = item as Invoice;
            Invoice ocrInvoice = ViewModel.Current.GetInvoice(currentInvoice.Id);

            if (ocrInvoice != null)
            {
                ViewModel.Current.Device.AppCenterTrackEvent("AddInvoiceActivity.ItemProcessingStateChanged",
                  new Dictionary<string, string> { { "invoiceId", currentInvoice?.Id.ToString() } });
                await FillOrUpdateFormWithOcrFields(ocrInvoice);
                await InitLocalItem(isAddInvoiceActivity: true);
                DoOnStart(ocrInvoice);
            }
        }

        public override async void ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            // The base handler runs first. When offline, only a toast is shown. When online, the
            // conversion is recomputed as a non-date change and the rule notification is
            // refreshed.
            base.ConnectivityChanged(sender, e);

            ViewModel.Current.Device.AppCenterTrackEvent("AddInvoiceActivity.ConnectivityChanged",
              new Dictionary<string, string> { { "Switched connectivity - State : ", NetworkAccess == NetworkAccess.None ? "Offline" : "Online" } });

            if (NetworkAccess == NetworkAccess.None)
                ViewModel.Current.Device.ShowToast(ViewModel.Current.Localization.GetLocalizedString("exception.form.internetError"), "", ToastState.Alert, this);
            else
            {
                await ConvertCurrencyAndDisplay(false);
                ShowHideRuleNotification(item as Invoice, context.SelectedSpinnerCustomFieldValuesDic, false);
            }
        }

        private async void Current_ModelChanged()
        {
            Invoice invoice = item as Invoice;
            // Leaves unless the view model reports the current invoice as not ready.
            if (!ViewModel.IsInvoiceNotReady(invoice))
                return;

            Invoice updatedInvoice = ViewModel.Current.GetInvoice(invoice.Id);
            // The form is refreshed only when the stored copy is synchronized, in the Ready state
            // and editable.
            if (updatedInvoice == null || updatedInvoice.SyncState != SyncState.Synchronized ||
                updatedInvoice.State != InvoiceState.Ready || updatedInvoice.IsReadOnly)
                return;

            ViewModel.Current.Device.AppCenterTrackEvent("AddInvoiceActivity.Current_ModelChanged",
              new Dictionary<string, string> { { "invoiceId", invoice?.Id.ToString() } });
            await RefreshItem(updatedInvoice);
        }

        private async Task DisplayDeductedValueIfNeeded(Invoice invoice)
        {
            bool isAdvancePayment = ViewModel.SelectedPaymentInstrumentFromXamlForms != null &&
                ViewModel.SelectedPaymentInstrumentFromXamlForms.GetIsAdvancePayment();
            // The previous instrument id is recorded whether or not the instrument is an advance
            // payment.
            oldPaymentInstrumentId = invoice?.PaymentInstrument_Id;

            if (isAdvancePayment)
            {
                // For advance payments, units come from the category, the lodging text and the
                // guests, and they feed the reimbursable value display.
                var units = ViewModel.Current.GetUnitsByCategory(context.SelectedCategory, txtLodging.Text, selectedGuests);
                await this.ReimbursableValueWithRateToDisplay(invoice, units, currentRulesResult, GetValueToReimburseFromInvoice(invoice));
            }
            else
                this.viewDeductedValue.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Needs a non-blank total and a selected currency. Otherwise the conversion view is hidden
        /// and the transactions tuple is cleared.
        /// </summary>
        public async Task DoConvertCurrencyAndDisplay(bool isDateChanging = false)
        {
            Invoice invoice = item as Invoice;
            string totalValue = GetInvoiceTotalValue();

            if (!string.IsNullOrWhiteSpace(totalValue) && SelectedCurrency != null)
            {
                Tuple<bool?, string, string> transactionsTuple = ViewModel.Current.CheckTotalMatchingAndGetConvertedValuesFromTransactionsIfNeeded(totalValue, SelectedCurrency, selectedTransactions);
                DisableExchangeValueAndRateInInvoiceFormIfNeeded(transactionsTuple);

                // When the selected transactions match the total (Item1 true), their converted
                // values are used. Note the order: Item2 is the company value and Item3 the local
                // value.
                if (transactionsTuple != null && transactionsTuple.Item1.HasValue && transactionsTuple.Item1.Value)
                {
                    invoiceValueInCompanyCurrency = transactionsTuple.Item2;
                    invoiceValueInUserLocalCurrency = transactionsTuple.Item3;
                }
                else
                {
                    // The entered rate is passed only when the user changed it from the default.
                    // Here Item1 is the local value and Item2 the company value.
                    Tuple<string, string> values = await ViewModel.Current.SetInvoiceValues(totalValue, SelectedCurrency?.Symbol,
                        ViewModel.Current.User.GetLocalCurrency(), ViewModel.Current.User.Currency, GetPickDateAsDateTime(), null,
                        isExchangeRateDifferentFromDefault ? editTextConversionRate.Text : null);
                    invoiceValueInUserLocalCurrency = values.Item1;
                    invoiceValueInCompanyCurrency = values.Item2;
                }

                // The conversion view appears only when the currency differs from the user's local
                // currency.
                if (!SelectedCurrency.Symbol.Equals(ViewModel.Current.User.GetLocalCurrency(), StringComparison.InvariantCultureIgnoreCase))
                {
                    string defaultRate = await ViewModel.Current.GetDefaultRate(SelectedCurrency, ViewModel.Current.User.GetLocalCurrency(), GetPickDateAsDateTime());
                    viewConversion.Visibility = ViewStates.Visible;
                    editTextConversion.Text = invoiceValueInUserLocalCurrency;

                    // `|` evaluates both flags. An untouched rate or a date change resets the
                    // field to the default rate and recomputes the converted value. For example, a
                    // custom rate with isDateChanging false keeps the stored converted value.
                    if (!isExchangeRateDifferentFromDefault | isDateChanging)
                    {
                        editTextConversionRate.Text = defaultRate;
                        editTextConversion.Text = ViewModel.Current.ComputeConvertedValue(editTextConversionRate.Text, totalValue, ViewModel.Current.User.GetLocalCurrency());
                    }
                    else
                        editTextConversion.Text = invoiceValueInUserLocalCurrency;

                    decimal rate;
                    // An unparsable default gives 0m, not null, so the alert message then shows 0
                    // instead of falling back.
                    if (ViewModel.Current.TryParseDecimal(defaultRate, out rate))
                        initialExchangeRate = rate;
                    else
                        initialExchangeRate = 0m;

                    vatMobileHelper.SetCurrencyAndCountry(SelectedCurrency.Symbol, context.SelectedCountry?.Code);
                }

                // The view is also hidden when the currency is the company currency and the user
                // shares that currency.
                if ((SelectedCurrency.Symbol.Equals(ViewModel.Current.User.Currency, StringComparison.InvariantCultureIgnoreCase) && ViewModel.Current.HasSameCurrencyAsCompany()) ||
                    SelectedCurrency.Symbol.Equals(ViewModel.Current.User.GetLocalCurrency(), StringComparison.InvariantCultureIgnoreCase))
                    viewConversion.Visibility = ViewStates.Gone;

                lastTransactionsTuple = transactionsTuple;

                // When an exception was asked on an editable invoice, the value to reimburse
                // becomes the company-currency value, unless that value is blank or the currency
                // equals the user's currency.
                if (exceptionAsked && invoice != null && !invoice.IsReadOnly)
                {
                    bool sameCurrency = ViewModel.Current.User.Currency.Equals(SelectedCurrency.Symbol, StringComparison.OrdinalIgnoreCase);
                    editTextValueToReimburse.Text = !string.IsNullOrWhiteSpace(invoiceValueInCompanyCurrency) && !sameCurrency
                        ? invoiceValueInCompanyCurrency
                        : editTextValueToReimburse.Text;
                }
            }
            else
            {
                lastTransactionsTuple = null;
                viewConversion.Visibility = ViewStates.Gone;
            }

            // Runs in both branches, after initialExchangeRate has been updated.
            await CheckIfTheExchangeRateIsHigherThanDefault(item as Invoice);

            // Repeats the deducted-value logic of DisplayDeductedValueIfNeeded, but does not
            // record oldPaymentInstrumentId.
            if (isSelectedAdvancePaymentInstrument())
            {
                var units = ViewModel.Current.GetUnitsByCategory(context.SelectedCategory, txtLodging.Text, selectedGuests);
                await this.ReimbursableValueWithRateToDisplay(item as Invoice, units, currentRulesResult, GetValueToReimburseFromInvoice(item as Invoice));
            }
            else
                this.viewDeductedValue.Visibility = ViewStates.Gone;
        }
    }
}
