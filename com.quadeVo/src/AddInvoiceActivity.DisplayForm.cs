/*
 * Fills the invoice entry screen from an Invoice each time it is displayed, and merges in choices
 * the user made on separate Forms pages. Those choices come back through ViewModel properties such
 * as SelectedCurrencyFromXamlForms, SelectedCountryFromXamlForms,
 * SelectedPaymentInstrumentFromXamlForms, SelectedTransactionsFromXamlForms and
 * SelectedCoworkersFromXamlForms. Some of them are cleared once they are applied, so a later
 * display does not apply them again. The steps run in sequence because later ones read values
 * resolved earlier: currency and country feed the labels, conversion, project setup and the VAT
 * helper, and the payment instrument feeds the reimburse checkbox and the spinner.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using com.quadeVo.FormulaireAjout;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Foundations.ExchangeRates.Models;
using Bratera.Helpers;
using NoteDeFraisPortable.Model;
using Plugin.HybridWebView.Droid;
using static com.quadeVo.Image.ImageTools;

namespace com.quadeVo
{
    public partial class AddInvoiceActivity : NewItemApplicationPage, View.IOnClickListener
    {
        private async Task DisplayForm(Invoice invoice)
        {
            var isPerDiem = invoice.GetIsPerdiem();
            // Only a true per-diem result selects Daily rates; anything else, including null if
            // the value is nullable, selects Unitary.
            ViewModel.Current.SetExchangeRateElementType(isPerDiem == true ? ExchangeRateElementType.Daily : ExchangeRateElementType.Unitary);

            // Read-only invoices keep the coworkers, transactions and tag views enabled, and the
            // indicator text explains why editing is blocked.
            if (invoice.IsReadOnly)
            {
                readOnlyIndicator.DetailsText = ViewModel.Current.GetWhyItemIsReadOnly(invoice);
                ShowHideViewIndicator(readOnlyIndicator, !readOnlyIndicator.isCollapsed, true);

                viewCoworkers.Enabled = true;
                viewTransactions.Enabled = true;
                viewShowTag.Enabled = true;
            }

            // Existing invoices with extended data get the coloured status badge; otherwise the
            // no-OCR dialog is shown, and doNotShowOcrAlertDialog stops repeated displays from
            // showing it again.
            if (!context.IsNewItem && invoice.ExtendedInvoice != null)
            {
                var extInvoice = invoice.ExtendedInvoice;
                pb.Visibility = ViewStates.Visible;
                pb.Text = extInvoice.StateStr;
                var state = extInvoice.StateStyle;
                pb.SetStateColor(state);
            }
            else
            {
                if (!doNotShowOcrAlertDialog)
                {
                    ViewModel.Current.Device.ShowDoNotAskMeAgainDialog(nameof(ViewModel.ShowNoOCRMessageKey), this);
                    doNotShowOcrAlertDialog = true;
                }
            }

            detailsButton.Enabled = true;

            InvalidateOptionsMenu();

            viewToRiemburse.Visibility = ViewModel.Current.User.CompanyConfigurationSettings.HasReimbursable() ? ViewStates.Visible : ViewStates.Gone;

            InitCreditView(ViewModel.Current.ShouldDisplayCreditView(invoice, GetSelectedPaymentInstrument(invoice)));

            viewCoworkers.Visibility = invoice != null && invoice.ExtendedInvoice != null && !invoice.ExtendedInvoice.IsSubscriptionUseType() ? ViewStates.Visible : ViewStates.Gone;
            layoutSeeTranslatedInvoice.Visibility = ViewModel.Current.ShouldDisplaySeeTranslatedInvoiceView(invoice)
                ? ViewStates.Visible
                : ViewStates.Invisible;

            // The earlier currency is kept to detect a change. If the symbol differs, compared
            // case-insensitively, a manually adjusted rate no longer applies. For example, EUR to
            // USD resets the flag, while EUR to eur does not; on the first display the previous
            // value is null, so nothing is reset.
            var previousCurrency = SelectedCurrency;

            SelectedCurrency = ViewModel.Current.GetSelectedCurrency(context.IsNewItem, ViewModel.SelectedCurrencyFromXamlForms, invoice.Currency, SelectedCurrency,
                ViewModel.SelectedCountryFromXamlForms);

            if (previousCurrency != null && !string.Equals(previousCurrency?.Symbol, SelectedCurrency?.Symbol, StringComparison.OrdinalIgnoreCase))
            {
                isExchangeRateDifferentFromDefault = false;
            }

            currencyLabel.Text = SelectedCurrency.Symbol;
            totalValueCurrencyLabel.Text = SelectedCurrency.Symbol;
            // The converted and user labels show the user's local currency, while the to-reimburse
            // label shows User.Currency.
            userCurrencyLabel.Text = convertedTotalToReimburseCurrencyLabel.Text = ViewModel.Current.User.GetLocalCurrency();
            totalToReimburseCurrencyLabel.Text = ViewModel.Current.User.Currency;

            // Flags set by the image viewer page are consumed and reset here so they act once.
            // Delete restores the take-photo placeholder and clears the photo source, while retake
            // reopens the camera with OCR disabled.
            if (XamlForms.InvoiceImageViewerPage.IsToDelete)
            {
                imageViewInvoice.Visibility = ViewStates.Visible;
                relativeLayoutPhoto.SetImageResource(Resource.Drawable.ic_take_photo);
                deletedPhoto = true;
                XamlForms.InvoiceImageViewerPage.IsToDelete = false;
                addedNewPhoto = false;
                photoSource = PhotoSource.None;
                imageViewInvoice = FindViewById<ImageView>(Resource.Id.imageViewInvoice);
            }
            else if (XamlForms.InvoiceImageViewerPage.IsToRetake)
            {
                BaseActivity.TakePicture(this, canUseOcrAgain: false, null, default(FastScanType), null);
                XamlForms.InvoiceImageViewerPage.IsToRetake = false;
            }

            tempImagePath = CreateTempPicPath(InvoiceTempPicture.Path);

            if (!CustomCamera.ImageCropper.Util.IsStoragePermissionGranted(this))
            {
                CustomCamera.ImageCropper.Util.RequestStoragePermission(this);
            }

            // Fire-and-forget on a thread-pool thread, so DisplayForm does not wait for it and
            // exceptions from it are not observed here.
            _ = Task.Run(async () => await DisplayHowItWorks());

            context.SelectedCountry = ViewModel.Current.GetSelectedCountry(context.IsNewItem,
                ViewModel.SelectedCountryFromXamlForms, invoice.MerchantCountry, context.SelectedCountry);

            this.editTextCountry.Text = this.context.SelectedCountry.Name;

            CheckFieldsState(context.SelectedCategory, invoice);

            // A payment instrument returned from the Forms page clears exceptionAsked before the
            // selection is replaced below.
            if (ViewModel.SelectedPaymentInstrumentFromXamlForms != null && exceptionAsked)
            {
                exceptionAsked = false;
            }

            // The pending Forms selection is overwritten with the instrument resolved for this
            // invoice, so the following checks read one property.
            ViewModel.SelectedPaymentInstrumentFromXamlForms = GetSelectedPaymentInstrument(invoice, shouldDisplayInvoicePaymentInstrument: true);

            // The Flickr instrument type locks the reimburse checkbox only on editable invoices,
            // and a virtual card locks it in every case. The checkbox value is updated only after
            // its read-only state is set.
            if (!invoice.IsReadOnly)
            {
                context.UIContext.ToReimBurseCheckBox.SetReadOnly(ViewModel.SelectedPaymentInstrumentFromXamlForms?.InstrumentType == PaymentInstrumentType.Flickr);
            }

            if (ViewModel.SelectedPaymentInstrumentFromXamlForms?.PaymentCardType == CardType.Virtual)
            {
                context.UIContext.ToReimBurseCheckBox.SetReadOnly(true);
            }
            UpdateToReimburseCheckBoxValue(invoice);

            await DisplayDeductedValueIfNeeded(invoice);

            ViewModel.SelectedTransactionsFromXamlForms = ViewModel.Current.GetSelectedTransactions(ViewModel.SelectedTransactionsFromXamlForms,
                ViewModel.Current.GetInvoiceTransactions(invoice.Id), selectedTransactions);

            var paymentInstruments = ViewModel.Current.GetAssignablePaymentInstruments(invoice);

            // The instrument is written to the invoice and the spinner only when assignable
            // instruments exist, and it is then cleared. If the list is empty, the property keeps
            // its value.
            if (!paymentInstruments.IsNullOrEmpty() && ViewModel.SelectedPaymentInstrumentFromXamlForms != null)
            {
                invoice.PaymentInstrument_Id = ViewModel.SelectedPaymentInstrumentFromXamlForms.Id;
                AndroidSpinnerPaymentInstrument.RefreshData(paymentInstruments);
                spinnerPaymentInstrument.SetSelection(spinnerPaymentInstrument.GetSpinnerItemPositionForSpinnerWithObj<PaymentInstrument>(ViewModel.SelectedPaymentInstrumentFromXamlForms.Id));
                ViewModel.SelectedPaymentInstrumentFromXamlForms = null;
            }

            FillTransationsLayoutIfNeeded(invoice.Id);

            // This is true when the user came back from the currency or country picker. It is
            // captured before those selections are cleared, so it still reaches
            // ShowHideRuleNotification below.
            var shouldConvertCurrency = ViewModel.SelectedCurrencyFromXamlForms != null || ViewModel.SelectedCountryFromXamlForms != null;

            // The rate must be recomputed when the transactions chosen on the Forms page leave out
            // any of the current selectedTransactions.
            var mustComputeConversionRate = ViewModel.SelectedTransactionsFromXamlForms != null &&
                !ViewModel.SelectedTransactionsFromXamlForms.ContainsAllItemsOf(selectedTransactions);

            // After a triggered conversion the Forms selections and shouldComputeConversionRate
            // are cleared so the next display does not convert again. If nothing triggered it, a
            // custom rate is still re-applied, but no state is cleared.
            if (shouldConvertCurrency || shouldComputeConversionRate || mustComputeConversionRate)
            {
                await ConvertCurrencyAndDisplay(false);
                ViewModel.SelectedCurrencyFromXamlForms = null;
                ViewModel.SelectedCountryFromXamlForms = null;
                shouldComputeConversionRate = false;
            }
            else if (isExchangeRateDifferentFromDefault)
            {
                await ConvertCurrencyAndDisplay(false);
            }

            SetupProject(invoice, RunOnUiThread, context.SelectedCountry, null);

            relativeLayoutPhoto.Enabled = true;
            context.UIContext.BillableCheckBox.SetVisible(ViewModel.Current.CompanySettings.HasBillable());

            // The VAT helper is created lazily on the first display and then given the currency
            // symbol and country code resolved above. Its callback shows the VAT indicator only
            // when there is a message.
            if (vatMobileHelper == null)
            {
                InitVatMobileHelper(false);
            }

            vatMobileHelper.SetCurrencyAndCountry(SelectedCurrency.Symbol, context.SelectedCountry.Code);
            vatMobileHelper.SetVatFreeAmountFields((hasVatMessage) =>
            {
                if (hasVatMessage)
                {
                    ShowHideViewIndicator(vatMobileHelper.IndicatorVat, false, true);
                }
            });

            // Guests chosen on the Forms page take part in the merge with the invoice's guests.
            // The count text also feeds the accessibility description.
            selectedGuests = ViewModel.Current.GetSelectedCoworkers(ViewModel.SelectedCoworkersFromXamlForms, invoice.GetGuests(), selectedGuests);
            txtNbUser.Text = ViewModel.Current.CoworkersCountStr(selectedGuests);
            txtNbUser.ContentDescription = txtNbUser.Text + ViewModel.Current.Localization.GetLocalizedString("accessibility.invoice.guest.button");
            addCoworkerButton.Enabled = true;
            SetAttachedFilesCount();
            SetTagsCount();
            SetTagViewVisibilty(invoice);
            (invoice?.GetImageFeaturesInfo()).GetViewStateFromImageFeaturesInfo(imageFeaturesInfoIcon, invoice?.FileType);

            // The guests alert appears only when OCR found a non-zero guest count, the company
            // enables detection and no guests are selected yet. For example, an OCR count of 3
            // with no guests shows the alert, but one selected guest suppresses it; this block
            // never hides the alert.
            if (invoice.OcrGuestsNumber != null
                && invoice.OcrGuestsNumber != 0
                && ViewModel.Current.CompanySettings.HasGuestsDetection()
                && selectedGuests.IsNullOrEmpty())
            {
                hasGuestsIndicator.Visibility = ViewStates.Visible;
                hasGuestsIndicator.Text = ViewModel.Current.Localization.GetLocalizedString("guestsDetected.alert.message");
            }

            if (invoice != null)
            {
                ShowHideRuleNotification(invoice, context.SelectedSpinnerCustomFieldValuesDic, shouldConvertCurrency);
            }
            DisplayValueToReimburseInLocalCurrencyIfNeeded();

            // Mission pickers are hidden inside a mission order container and shown otherwise.
            if (ViewModel.Current.IsMissionOrderContainer())
            {
                viewMission.Visibility = ViewStates.Gone;
                spinnerMission.Visibility = ViewStates.Gone;
            }
            else
            {
                viewMission.Visibility = ViewStates.Visible;
                spinnerMission.Visibility = ViewStates.Visible;
            }

            // Credit is selected when either the invoice or the current form state reports a
            // credit.
            radioGroupIsCredit.Check(invoice.GetIsCredit() || IsCredit() ? isCreditYes.Id : isCreditNo.Id);

            // These restrictions run after all values are set, so they act on the final state of
            // the form.
            DisableInvoiceFormIfSubscription(invoice);
            PrepareFormForPerdiemIfNeeded(invoice);
            DisablePaymentInstrumentFieldIfNeeded(invoice);
            SetIndicatorForMandatoryFields();

            // The invoice total is checked against the selected transactions, and the result
            // decides whether the exchange value and rate fields are disabled.
            DisableExchangeValueAndRateInInvoiceFormIfNeeded(ViewModel.Current
                .CheckTotalMatchingAndGetConvertedValuesFromTransactionsIfNeeded(GetInvoiceTotalValue(), SelectedCurrency, selectedTransactions));

            await CheckIfTheExchangeRateIsHigherThanDefault(invoice);

            CheckHasTTCAugmentedWarning();

            LocalizeVATFields();

            // OCR-derived fields are applied last, once currency, country, instrument and
            // transactions are in place.
            await FillOrUpdateFormWithOcrFields(invoice);
        }
    }
}
