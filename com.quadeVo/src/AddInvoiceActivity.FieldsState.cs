/*
 * Part of the invoice entry activity that keeps the form's fields in step with the current invoice
 * held in item and the selections in context. CheckFieldsState asks the view model for a state per
 * field key, using the selected category, the country and the fields hidden for every category,
 * and then shows or hides the matching views. Other handlers keep amount fields consistent when
 * the credit choice or exchange rate changes, and fill merchant fields from lookup results. The
 * rest handles back navigation cleanup and the one-time handling of a card transaction
 * notification, whose flags are cleared afterwards.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Android;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using com.quadevo.bratera.Enums;
using Bratera.Device;
using Bratera.Foundations.DotNetExtensions;
using Java.IO;
using Java.Interop;
using Java.Util;
using NoteDeFraisPortable;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.PerDiem;
using NoteDeFraisPortable.Mobile.Utils;
using NoteDeFraisPortable.WebService;
using Bratera.Helpers;
using com.quadevo.bratera;

using NoteDeFraisPortable.Device;
using Uri = Android.Net.Uri;
using Android.Provider;
using com.quadeVo;
using Android.Util;
using System.IO;
using com.quadeVo.FormulaireAjout;
using Debug = System.Diagnostics.Debug;
using File = Java.IO.File;
using Android.Content.PM;
using Xamarin.Essentials;
using AndroidGraphics = Android.Graphics;
using Bratera.Service.Common;

namespace com.quadeVo
{
    public partial class AddInvoiceActivity : NewItemApplicationPage, View.IOnClickListener
    {
        /// <summary>
        /// Base back handling runs first; afterwards the temporary invoice picture is deleted if
        /// that file still exists on disk, so an abandoned capture does not stay behind.
        /// </summary>
        public override void OnBackPressed()
        {
            base.OnBackPressed();
            File invoiceTempPicture = GetInvoiceTempPicture();
            if (invoiceTempPicture != null && invoiceTempPicture.Exists())
                InvoiceTempPicture.Delete();
        }

        /// <summary>
        /// Drops queued attachment files for the current item, or for a null id when no item is
        /// loaded, before leaving the page.
        /// </summary>
        protected override void CleanUpAttachedFilesQueueIfNeededAndGoBack()
        {
            ViewModel.CleanUpAttachecFilesQueueIfNeeded(ViewModel.Current, item?.Id);
            // When the page was opened from a sync notification, the loaded item and the
            // navigation id are cleared and the app goes to the main page before base navigation
            // runs.
            if (Intent.GetBooleanExtra("NotificationNaviagtionSyncApplication", false))
            {
                item = null;
                ViewModel.InvoiceIdForNavigation = default;
                ViewModel.NavigationService.NavigateTo("Main");
            }

            base.CleanUpAttachedFilesQueueIfNeededAndGoBack();
        }

        /// <summary>
        /// The semaphore lets only one rule evaluation run at a time, so overlapping category or
        /// value changes cannot update the same views concurrently.
        /// </summary>
        protected override async void ShowHideRuleNotification(NoteDeFraisPortable.Model.Invoice invoice, Dictionary<Guid, NoteDeFraisPortable.Model.CustomFieldValue> customFieldValues = null, bool shouldSetValueOnFlatRateRule = false)
        {
            await showHideRuleNotificationSemaphore.WaitAsync();
            try
            {
                await DoShowHideRuleNotification(invoice, customFieldValues, shouldSetValueOnFlatRateRule);
            }
            catch (Exception e)
            {
                // Thread interruption or abort is only logged and swallowed; any other exception
                // is rethrown after the finally block has run.
                if (e is ThreadInterruptedException || e is ThreadAbortException)
                    Logger.Trace("RecomputeView thread aborted", shouldDebugWriteline: true, memberName: "ShowHideRuleNotification");
                else
                    throw;
            }
            finally
            {
                // Released in finally so that a failed evaluation does not block every later call
                // waiting on the semaphore.
                showHideRuleNotificationSemaphore.Release();
            }
        }

        /// <summary>
        /// Asks the view model for a value and currency pair when a flat-rate rule applies; a null
        /// result leaves the form untouched.
        /// </summary>
        private async void SetValueAnCurrencyOfInvoice(bool shouldSetValueOnFlatRateRule, RulesResult rulesResult, decimal units, DateTime? invoiceDate, string selectedCurency, bool isNewItem, string currentValueStr)
        {
            var valueAndCurrency = await ViewModel.Current.GetValueAnCurrencyWhenCatgoryChangedAndReimbursableByFlatRateRule(shouldSetValueOnFlatRateRule, rulesResult, units, invoiceDate, selectedCurency, isNewItem, currentValueStr);
            if (valueAndCurrency != null)
            {
                // When the rule type says the OCR total should be kept, the value and currency
                // fields are not overwritten, but the conversion below still runs.
                if (!ViewModel.Current.ShouldSetTTCOfOcrForRuleType((item as NoteDeFraisPortable.Model.Invoice), rulesResult?.RuleType))
                {
                    // Key holds the value text and Value holds the currency label to display.
                    editTextInvoiceValue.Text = valueAndCurrency.Value.Key;
                    currencyLabel.Text = valueAndCurrency.Value.Value;
                }

                await ConvertCurrencyAndDisplay(false);
            }
        }

        /// <summary>
        /// Nothing happens for a null invoice. Every visibility decision comes from FieldState for
        /// one field key, so a new field needs both a key and a matching view here.
        /// </summary>
        public void CheckFieldsState(Category selectedCategory, NoteDeFraisPortable.Model.Invoice invoice)
        {
            if (invoice != null)
            {
                // Computed once and reused for every FieldState call below.
                var hiddenFieldsForAllCatgoriesList = GetHiddenFieldsForAllCatgoriesList();

                ShowHideFields(ViewModel.Current.FieldState(selectedCategory, context.SelectedCountry, "InvoiceCountry", hiddenFieldsForAllCatgoriesList), viewCountry);
                ShowHideDescriptionField(invoice, hiddenFieldsForAllCatgoriesList, exceptionAsked);
                ShowHideFields(ViewModel.Current.FieldState(selectedCategory, context.SelectedCountry, "InvoiceMerchantName", hiddenFieldsForAllCatgoriesList), viewMerchantName);
                CheckInvoiceMerchantVatNumberFieldState();
                ShowHideFields(ViewModel.Current.FieldState(selectedCategory, context.SelectedCountry, "InvoiceTitle", hiddenFieldsForAllCatgoriesList), viewName);
                // VAT and merchant address rows are left unchanged for per diem categories.
                if (!context.SelectedCategory.IsPerDiem())
                {
                    ShowHideFields(ViewModel.Current.FieldState(selectedCategory, context.SelectedCountry, "InvoiceVAT", hiddenFieldsForAllCatgoriesList), vatLayout, vatFreeAmountContainer);
                    ShowHideFields(ViewModel.Current.FieldState(selectedCategory, context.SelectedCountry, "InvoiceMerchantAddress", hiddenFieldsForAllCatgoriesList), viewCity, viewZipCode);
                }
                ShowHideFields(ViewModel.Current.FieldState(selectedCategory, context.SelectedCountry, "InvoicePaymentInstrument", hiddenFieldsForAllCatgoriesList), viewPaymentInstrument);

                // Coworkers and attachments are left unchanged for subscription-type invoices.
                if (!invoice.ExtendedInvoice.IsSubscriptionUseType())
                {
                    ShowHideFields(ViewModel.Current.FieldState(selectedCategory, context.SelectedCountry, "InvoiceHasCoworkers", hiddenFieldsForAllCatgoriesList), viewCoworkers);
                    ShowHideFields(ViewModel.Current.FieldState(selectedCategory, context.SelectedCountry, "AttachedFiles", hiddenFieldsForAllCatgoriesList), layoutAttachedFiles);
                }

                ShowHideFields(ViewModel.Current.FieldState(selectedCategory, context.SelectedCountry, "InvoiceImage", hiddenFieldsForAllCatgoriesList), viewImage);
                // The tips row passes false as an extra argument, unlike the other calls to
                // ShowHideFields.
                ShowHideFields(ViewModel.Current.FieldState(selectedCategory, context.SelectedCountry, "InvoiceTips", hiddenFieldsForAllCatgoriesList), false, viewTips);
                // Lodging categories skip this because UpdateUnitsView always shows the units row
                // for them.
                if (!context.SelectedCategory.IsLodging())
                    ShowHideFields(ViewModel.Current.FieldState(selectedCategory, context.SelectedCountry, "InvoiceUnits", hiddenFieldsForAllCatgoriesList), viewLodging);

                if (socialReasonView != null)
                {
                    // The social reason view follows the merchant name's state when the company
                    // uses social reasons; otherwise it is always hidden.
                    if (ViewModel.Current.CompanySettings.HasSocialReason())
                    {
                        ShowHideFields(ViewModel.Current.FieldState(selectedCategory, context.SelectedCountry, "InvoiceMerchantName", hiddenFieldsForAllCatgoriesList), socialReasonView);
                    }
                    else
                    {
                        ShowHideFields(FieldStateEnum.Hidden, socialReasonView);
                    }
                }

                // Must run after the merchant address state is applied, because the layout depends
                // on whether the city view ended up Gone.
                ResetCountryViewLayout();
            }
        }

        private IEnumerable<string> GetHiddenFieldsForAllCatgoriesList()
        {

            // Categories whose id is Guid.Empty are left out. A null category list stays null and
            // is passed on as is.
            var activeCategories = context.ListActiveCategories?.Where(c => !Equals(c.Id, Guid.Empty)).ToList();

            return ViewModel.Current.GetHiddenFieldsForAllCategories(activeCategories);
        }

        public void ShowHideDescriptionField(NoteDeFraisPortable.Model.Invoice invoice, IEnumerable<string> listHiddenFieldsForAllCatgories, bool exceptionAsked)
        {
            if (invoice != null)
            {
                // A null or empty list is recomputed from all active categories, here without the
                // Guid.Empty filter.
                if (listHiddenFieldsForAllCatgories.IsNullOrEmpty())
                {
                    listHiddenFieldsForAllCatgories = ViewModel.Current.GetHiddenFieldsForAllCategories(context.ListActiveCategories);
                }
                // When an exception was asked for, the description is forced to Enabled whatever
                // the category rules say.
                ShowHideFields(exceptionAsked ? FieldStateEnum.Enabled : ViewModel.Current.FieldState(context.SelectedCategory, context.SelectedCountry, "InvoiceDescription", listHiddenFieldsForAllCatgories), viewDescription);
            }
        }

        /// <summary>
        /// When the city view is Gone, the country view fills the whole row. Otherwise it gets
        /// width 0 and weight 1 so it shares the row by weight, with a left margin of 5 pixels.
        /// </summary>
        public void ResetCountryViewLayout()
        {
            if (viewCity.Visibility == ViewStates.Gone)
            {
                viewCountry.LayoutParameters = new TableRow.LayoutParams(ViewGroup.LayoutParams.MatchParent,
                    ViewGroup.LayoutParams.MatchParent);
                editTextCountry.LayoutParameters = new TableRow.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            }
            else
            {
                viewCountry.LayoutParameters = new TableRow.LayoutParams(ViewGroup.LayoutParams.WrapContent,
                    ViewGroup.LayoutParams.MatchParent)
                { Width = 0, Weight = 1.0f, LeftMargin = 5 };
                editTextCountry.LayoutParameters = new TableRow.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            }
        }

        /// <summary>
        /// Only acts when the sender is an EditText and the item is an invoice.
        /// </summary>
        private async Task ExchangeRateChanged(object sender)
        {
            if (sender is EditText sourceEdit && item is NoteDeFraisPortable.Model.Invoice invoice)
            {
                // The focus checks make sure only the field the user is editing drives the other
                // one. The programmatic text set on the other field then does not recompute back
                // the other way.
                if (sourceEdit.Id == editTextConversion.Id && editTextConversion.IsFocused)
                {
                    editTextConversionRate.Text = ViewModel.Current.ComputeConvertedRate(invoice, editTextConversion.Text, GetInvoiceTotalValue(), SelectedCurrency.Symbol);
                }
                else if (sourceEdit.Id == editTextConversionRate.Id && editTextConversionRate.IsFocused)
                {
                    // A rate typed by hand is marked as different from the default before the
                    // converted value is recomputed in the user's local currency.
                    isExchangeRateDifferentFromDefault = true;
                    editTextConversion.Text = ViewModel.Current.ComputeConvertedValue(editTextConversionRate.Text, GetInvoiceTotalValue(), ViewModel.Current.User.GetLocalCurrency());
                }

                // Both amounts are recomputed from the total, the selected currency, the user's
                // currencies, the picked date and the converted text. They are cached in fields
                // and then checked against the default rate.
                var (invoiceValueInLocalCurrency, invoiceValueInCurrency) = await ViewModel.Current.SetInvoiceValues(GetInvoiceTotalValue(), SelectedCurrency?.Symbol, ViewModel.Current.User.GetLocalCurrency(), ViewModel.Current.User.Currency, GetPickDateAsDateTime(), editTextConversion.Text);
                invoiceValueInUserLocalCurrency = invoiceValueInLocalCurrency;
                invoiceValueInCompanyCurrency = invoiceValueInCurrency;
                await CheckIfTheExchangeRateIsHigherThanDefault(invoice);
            }
        }

        /// <summary>
        /// Collects the amount fields whose sign must follow the credit choice, with the value to
        /// reimburse and its converted value last. Each call appends again, so the list grows if
        /// this runs more than once.
        /// </summary>
        private void InitListTextFieldToUpdate()
        {
            listTextFieldToUpdate.Add(editTextInvoiceValue);
            listTextFieldToUpdate.Add(editTextVatValue);
            listTextFieldToUpdate.AddRange(listTextFieldVatValues);
            listTextFieldToUpdate.Add(editTextVatFreeAmount);
            listTextFieldToUpdate.Add(editTextTips);
            listTextFieldToUpdate.Add(editTextValueToReimburse);
            listTextFieldToUpdate.Add(editTextConvertedValueToReimburse);
        }

        /// <summary>
        /// Does nothing unless the view model says the credit view applies to this invoice.
        /// </summary>
        private void OnIsCreditChanged(bool isFromRadioButton)
        {
            if (ViewModel.Current.ShouldDisplayCreditView((item as NoteDeFraisPortable.Model.Invoice), null))
            {
                if (isFromRadioButton)
                {
                    // When the radio button changed, each amount field is rewritten with the sign
                    // matching the new credit choice, and the cursor is moved to the end of the
                    // new text.
                    foreach (var field in listTextFieldToUpdate)
                    {
                        var isCredit = IsCredit();
                        // Get the value entered by the user
                        if (ViewModel.Current.TryParseDecimal(field.Text, out decimal value) && !field.Equals(editTextValueToReimburse))
                        {
                            field.Text = ViewModel.Current.GetCreditValueIfNeeded(isCredit, value, SelectedCurrency?.Symbol);
                        }
                        else if (field.Equals(editTextValueToReimburse))
                        {
                            // The amount to reimburse is always written as an absolute value,
                            // whether or not the invoice is a credit.
                            field.Text = ViewModel.Current.TryProcessDecimalToString(Math.Abs(value), SelectedCurrency?.Symbol);
                        }

                        field.SetSelection(field.Text.Length);
                    }
                }
                else
                {
                    // When the change did not come from the radio button, the radio follows the
                    // total's sign. For example, a total of -12.50 checks "yes" and 12.50 checks
                    // "no"; an unparsable total leaves the radio unchanged.
                    if (ViewModel.Current.TryParseDecimal(GetInvoiceTotalValue(), out decimal totalValue))
                    {
                        radioGroupIsCredit.Check(totalValue < 0 ? isCreditYes.Id : isCreditNo.Id);
                    }
                }

                // Labels, title, hint and mandatory markers are refreshed on both paths so they
                // match the final credit state.
                lblValueToReimburse.Text = IsCredit() ? ViewModel.Current.Localization.GetLocalizedString("invoice.form.valueToDeduct") : ViewModel.Current.Localization.GetLocalizedString("invoice.form.valueToReimburse");

                ChangeActionBarTitle(IsCredit() ? "invoice.form.isCredit" : "invoice.form.title");
                ChangeEditTextHint(editTextInvoiceValue, IsCredit() ? "invoice.form.value.creditPlaceholder" : "invoice.form.value.invoicePlaceholder");
                ChangeLabelText(lblValue, IsCredit() ? "invoice.form.invoiceCreditLabel" : "invoice.form.invoiceValueLabel");
                SetIndicatorForMandatoryFields();
            }
        }

        /// <summary>
        /// Opens the per diem editor for the existing invoice, passing the current per diem
        /// expenses serialized. The result comes back under RequestCode.SelectPerdiem.
        /// </summary>
        private void NavigateToPerdiemDetails()
        {
            Intent intent = new Intent(this, typeof(AddOrUpdatePerdiemActivity));
            intent.PutExtra("KeyIsNewItem", false);
            intent.PutExtra("KeyInvoiceId", item.Id.ToString());
            intent.PutExtra("KeyPerdiemExpenses", perDiemExpenses.ToSerializedString());
            StartActivityForResult(intent, (int)RequestCode.SelectPerdiem);
        }

        public PerDiemExpenses GetUpdatedPerdiemExpenses()
        {
            return perDiemExpenses;
        }

        /// <summary>
        /// Stores the receipt choice in context and also in the invoice's image features under
        /// "IsReceipt_FromUI". The features are read, changed and set back so the invoice holds the
        /// change.
        /// </summary>
        private void OnIsReceiptChanged(Spinner caller, AdapterView.ItemSelectedEventArgs e)
        {
            context.SelectedIsReceipt = context.UIContext.SpinnerIsReceipt.SelectedItem;
            var invoice = item as NoteDeFraisPortable.Model.Invoice;
            var imageFeatures = invoice.GetImageFeatures();
            imageFeatures["IsReceipt_FromUI"] = context.SelectedIsReceipt.value.ToString();
            invoice.SetImageFeatures(imageFeatures);
        }

        private void UpdateUnitsView(NoteDeFraisPortable.Model.Invoice invoice)
        {
            // Invariant culture keeps the decimal separator a dot, so 2.5 units show as "2.5"
            // whatever the device locale.
            txtLodging.Text = invoice.GetUnits().ToString(CultureInfo.InvariantCulture);
            LblLodging.Text = ViewModel.Current.Localization.GetLocalizedString(ViewModel.Current.GetUnitLabelKey(context.SelectedCategory));
            txtLodging.Hint = ViewModel.Current.Localization.GetLocalizedString(ViewModel.Current.GetUnitLabelKey(context.SelectedCategory));
            // Lodging categories always show the units row. Other categories use the InvoiceUnits
            // field state without a hidden-for-all-categories list.
            if (context.SelectedCategory.IsLodging())
            {
                viewLodging.Visibility = ViewStates.Visible;
            }
            else
            {
                ShowHideFields(ViewModel.Current.FieldState(context.SelectedCategory, context.SelectedCountry, "InvoiceUnits", null), viewLodging);
            }
        }

        /// <summary>
        /// Showing sets the text and colour, with DarkOrange when no colour is given. Hiding uses
        /// Gone so the label takes no space, and its old text and colour stay.
        /// </summary>
        public void ShowOrHideLabelAlert(TextView textView, bool show, string text = "", AndroidGraphics.Color? color = null)
        {
            if (show)
            {
                textView.Text = text;
                textView.SetTextColor(color ?? AndroidGraphics.Color.DarkOrange);
                textView.Visibility = ViewStates.Visible;
            }
            else
            {
                textView.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// A changed total with fraud detection gets the orange warning. Otherwise the
        /// manually-created message is shown, except for BrateraCard invoices. Those return early
        /// and keep the label's previous state.
        /// </summary>
        public void CheckHasTTCAugmentedWarning()
        {
            var invoice = item as NoteDeFraisPortable.Model.Invoice;
            if (ViewModel.Current.ShouldShowFraudDetectionAlert(invoice, editTextInvoiceValue.Text))
            {
                if (ViewModel.Current.IsTtcChangedAndHasFraudDetection(invoice, editTextInvoiceValue.Text))
                {
                    LblTTCAugmentedWarning.Text = ViewModel.Current.Localization.GetLocalizedString("invoice.isTtcChanged.message");
                    LblTTCAugmentedWarning.SetTextColor(AndroidGraphics.Color.DarkOrange);
                }
                else
                {
                    if (invoice?.Source == InvoiceSource.BrateraCard)
                        return;

                    LblTTCAugmentedWarning.Text = ViewModel.Current.Localization.GetLocalizedString("invoice.manuallyCreated.message");
                    LblTTCAugmentedWarning.SetTextColor(Constants.ManuallyCreatedInvoiceTtcAlertColor);
                }

                // Enabled is toggled together with visibility on both branches, except for the
                // early return above.
                LblTTCAugmentedWarning.Enabled = true;
                LblTTCAugmentedWarning.Visibility = ViewStates.Visible;
            }
            else
            {
                LblTTCAugmentedWarning.Enabled = false;
                LblTTCAugmentedWarning.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// After cancelling, NotificationId is reset to -1 so the same notification is not
        /// cancelled again by id.
        /// </summary>
        private void CancelCardTransactionNotification()
        {
            var notificationManager = (NotificationManager)GetSystemService(Context.NotificationService);
            notificationManager.Cancel(ViewModel.NotificationId);
            ViewModel.NotificationId = -1;
        }

        /// <summary>
        /// Returns Ignored at once unless the page was reached from a card payment notification.
        /// Otherwise it loads that invoice as an existing item.
        /// </summary>
        private CardTransactionNotificationProcessingState HandleCardTransactionNotification()
        {
            var processingState = CardTransactionNotificationProcessingState.Ignored;
            if (!ViewModel.IsBrateraCardNotificationNavigation)
                return processingState;

            context.IsNewItem = false;
            string shouldNavigateToCameraView;
            item = ViewModel.Current.GetInvoice(ViewModel.InvoiceIdForNavigation.Value);
            // A missing invoice gives an error toast and InvoiceNotFound. A found invoice opens
            // the camera for that invoice id and gives CameraOpened.
            if (item == null)
            {
                shouldNavigateToCameraView = bool.FalseString;
                processingState = CardTransactionNotificationProcessingState.InvoiceNotFound;
                ViewModel.Current.Device.QueueToast(ViewModel.Current.Localization.GetLocalizedString("notification.invoice.notFound"), "", ToastState.Error, this, null, false, false);
            }
            else
            {
                shouldNavigateToCameraView = bool.TrueString;
                processingState = CardTransactionNotificationProcessingState.CameraOpened;
                BaseActivity.TakePicture(this, false, null, FastScanType.None, ViewModel.InvoiceIdForNavigation?.ToString());
            }

            // Both outcomes cancel the notification and track an analytics event. The tracked data
            // reads InvoiceIdForNavigation, so it is recorded before the id is cleared below.
            CancelCardTransactionNotification();
            ViewModel.Current.Device.AppCenterTrackEvent("HandlingPaymentNotification", new Dictionary<string, string>
            {
                { "invoiceId", ViewModel.InvoiceIdForNavigation?.ToString() },
                { "ShouldNavigateToCameraView", shouldNavigateToCameraView },
                { "ActionIdentifier", "scanNowActionId" }
            });
            // Clearing these flags makes the notification handling run only once per navigation.
            ViewModel.IsBrateraCardNotificationNavigation = false;
            ViewModel.InvoiceIdForNavigation = null;
            return processingState;
        }

        /// <summary>
        /// Only runs when a payment instrument was chosen in the Xamarin.Forms picker.
        /// </summary>
        private void UpdateToReimburseCheckBoxValue(NoteDeFraisPortable.Model.Invoice invoice)
        {
            if (ViewModel.SelectedPaymentInstrumentFromXamlForms != null)
            {
                var accountType = ViewModel.SelectedPaymentInstrumentFromXamlForms?.AccountType;
                int checkedId;
                // Editing an existing invoice with the same instrument keeps its stored
                // reimbursement choice. Otherwise a corporate account defaults to "no" and any
                // other account type to "yes".
                if (!context.IsNewItem && ViewModel.SelectedPaymentInstrumentFromXamlForms?.Id == invoice?.PaymentInstrument_Id)
                {
                    checkedId = invoice.GetIsToReimburse() ? toReimburseYes.Id : toReimburseNo.Id;
                }
                else
                {
                    checkedId = accountType == PaymentInstrumentAccountType.Corporate ? toReimburseNo.Id : toReimburseYes.Id;
                }

                radioGroupToReimburse.Check(checkedId);
            }
        }

        /// <summary>
        /// The lookup is by the VAT number the user entered, so the fill below keeps that VAT field
        /// and overwrites the other merchant fields.
        /// </summary>
        private async Task AutoFillMerchantFieldsBasedOnVatNumber(string vatNumber)
        {
            var companyAutoComplete = await ViewModel.Current.GetMerchantInfosByVatNumber(vatNumber);
            FillMerchantRelatedFields(companyAutoComplete, true);
        }

        /// <summary>
        /// A merchant name match carries its own VAT number, so the VAT field is filled too.
        /// </summary>
        private void AutoFillMerchantFieldsBasedOnMerchantName(CompanyAutoCompleteBackwardsCompatible companyAutoComplete)
        {
            FillMerchantRelatedFields(companyAutoComplete, false);
        }

        /// <summary>
        /// Null values in the lookup result become empty strings, so stale text is never kept. A
        /// null result clears the fields instead, with the same VAT exception.
        /// </summary>
        private void FillMerchantRelatedFields(CompanyAutoCompleteBackwardsCompatible companyAutoComplete, bool isAutoFillBasedOnVat = false)
        {
            if (companyAutoComplete != null)
            {
                editTextMerchantName.SetText(companyAutoComplete.Name ?? string.Empty, TextView.BufferType.Normal);
                if (!isAutoFillBasedOnVat)
                {
                    editTextMerchantVatNumber.SetText(companyAutoComplete.VatNumber ?? string.Empty, TextView.BufferType.Normal);
                }
                editTextMerchantZipCode.SetText(companyAutoComplete.PostalCode ?? string.Empty, TextView.BufferType.Normal);
                editTextMerchantCity.SetText(companyAutoComplete.City ?? string.Empty, TextView.BufferType.Normal);
                editTextMerchantAddress.SetText(companyAutoComplete.Address ?? string.Empty, TextView.BufferType.Normal);
                UpdateSocialReasonCF(companyAutoComplete.SocialReason);
            }
            else
            {
                CleanUpMerchantFields(isAutoFillBasedOnVat);
            }
        }

        /// <summary>
        /// Empties the merchant fields and the social reason custom field. The VAT field stays when
        /// clearing after a VAT-based lookup, so the number the user typed is not lost.
        /// </summary>
        private void CleanUpMerchantFields(bool isAutoFillBasedOnVat = false)
        {
            editTextMerchantName.SetText(string.Empty, TextView.BufferType.Normal);
            if (!isAutoFillBasedOnVat)
            {
                editTextMerchantVatNumber.SetText(string.Empty, TextView.BufferType.Normal);
            }
            editTextMerchantZipCode.SetText(string.Empty, TextView.BufferType.Normal);
            editTextMerchantCity.SetText(string.Empty, TextView.BufferType.Normal);
            editTextMerchantAddress.SetText(string.Empty, TextView.BufferType.Normal);
            UpdateSocialReasonCF(string.Empty);
        }
    }
}
