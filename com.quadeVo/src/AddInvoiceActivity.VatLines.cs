using Android.App;
using Android.Content.PM;
using Bratera.Mobile;
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.Views;
using Android.Widget;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Helpers;
using Android.Content;
using Android.Runtime;
using Android.Views.InputMethods;
using Android;
using Android.Views.Animations;
using Bratera.Helpers;
using Android.Graphics.Drawables;
using ThemableViews;
using Xamarin.Essentials;
using Android.OS;
using Bratera.Service.Common.Model;
using Microsoft.IdentityModel.Clients.ActiveDirectory;
using com.quadeVo.CustomCamera.ImageCropper;
using com.quadeVo.FormulaireAjout;

namespace com.quadeVo
{
    public partial class AddInvoiceActivity : NewItemApplicationPage, Android.Views.View.IOnClickListener
    {
        #region Methods

        #region Rules
        /// <summary>
        /// Only acts when the reimbursement block is shown. Asking for an exception unlocks the
        /// amount to reimburse and shows the description field; withdrawing it locks the amount and
        /// resets it to the rule budget value.
        /// </summary>
        private async Task ShowOrHideExceptionRequest(bool exceptionAsked, RulesResult rulesResult = null)
        {
            if (layoutValueToReimburse.Visibility == ViewStates.Visible)
            {
                disableEditTotalToreimburse.Visibility = exceptionAsked ? ViewStates.Visible : ViewStates.Gone;
                enableEditTotalToreimburse.Visibility = exceptionAsked ? ViewStates.Gone : ViewStates.Visible;

                editTextValueToReimburse.Enabled = exceptionAsked;
                ShowHideDescriptionField(this.item as Invoice, null, exceptionAsked);

                if (!exceptionAsked)
                {
                    editTextValueToReimburse.Text = NoteDeFraisPortable.Model.ViewModel.Current.GetCreditValueIfNeeded(IsCredit(), currentRuleBudget, NoteDeFraisPortable.Model.ViewModel.Current.User.Currency);
                }

                DisplayValueToReimburseInLocalCurrencyIfNeeded();
            }
        }
        #endregion

        #region Event
        /// <summary>
        /// Conversion is awaited before the credit and augmented-amount checks so they see the
        /// converted values.
        /// </summary>
        private async Task OnValueChanged()
        {
            await ConvertCurrencyAndDisplay();
            OnIsCreditChanged(false);
            CheckHasTTCAugmentedWarning();
        }

        public async override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            foreach (var permission in permissions)
                Util.ShowErrorMessageCameraStoragePermission(requestCode, permission, this);
        }
        private void HideKeyBord()
        {
            if (CurrentFocus != null)
            {
                var inputManager = GetSystemService(Context.InputMethodService) as InputMethodManager;
                inputManager?.HideSoftInputFromWindow(CurrentFocus.WindowToken, HideSoftInputFlags.None);//Keyboard
            }
        }

        // Show soft keyboard automatically and request focus to field
        private void FocusOnEditTextAndSetValue(EditText editText, string value = "")
        {
            editText.Text = value;
            editText.RequestFocus();

            var inputManager = GetSystemService(Context.InputMethodService) as InputMethodManager;
            // Forcing and toggling the soft keyboard makes it appear even when the focus request
            // alone would not open it; the cursor is then put after the text.
            inputManager.ShowSoftInput(editText, ShowFlags.Forced);
            inputManager.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.ImplicitOnly);
            editText.SetSelection(editText.Length());
        }

        private void EditTextVat_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            NoteDeFraisPortable.Model.ViewModel.Current.Device.ShowUserExperiencePopUp("Vat", null, null, this);
        }
        private void HideShowDetailElements()
        {
            detailsElements.Visibility = detailsElements.Visibility == ViewStates.Visible ? ViewStates.Gone : ViewStates.Visible;
            detailsButton.Visibility = detailsButton.Visibility == ViewStates.Visible ? ViewStates.Gone : ViewStates.Visible;
        }
        private void ShowOrHideVatFreeAmount(bool isVatFreeAmountLayoutVisibile)
        {
            vatFreeAmountLayout.Visibility = isVatFreeAmountLayoutVisibile ? ViewStates.Visible : ViewStates.Gone;
            showVatFreeAmount.Visibility = isVatFreeAmountLayoutVisibile ? ViewStates.Gone : ViewStates.Visible;
            hideVATFreeAmount.Visibility = isVatFreeAmountLayoutVisibile ? ViewStates.Visible : ViewStates.Gone;
        }
        public void SetIsDetailElementVisible()
        {
        }
        #endregion

        #region Init
        public void InitVatMobileHelper(bool isReadonlyInvoice)
        {
            vatMobileHelper = new VATMobileHelper(ViewModel.Current, new AndroidEditText(editTextInvoiceValue, viewValue, isReadonlyInvoice), new AndroidEditText(editTextVatValue, viewTva, isReadonlyInvoice), new AndroidEditText(editTextVatRate, viewTva, isReadonlyInvoice),
                new[]
                {
                    new AndroidEditText(listTextFieldVatValues[0], tvaComponentsViews[0], isReadonlyInvoice),
                    new AndroidEditText(listTextFieldVatValues[1], tvaComponentsViews[1], isReadonlyInvoice),
                    new AndroidEditText(listTextFieldVatValues[2], tvaComponentsViews[2], isReadonlyInvoice),
                    new AndroidEditText(listTextFieldVatValues[3], tvaComponentsViews[3], isReadonlyInvoice)
                },
                new[]
                {
                    new AndroidEditText(listTextFieldVatRate[0], tvaComponentsViews[0], isReadonlyInvoice),
                    new AndroidEditText(listTextFieldVatRate[1], tvaComponentsViews[1], isReadonlyInvoice),
                    new AndroidEditText(listTextFieldVatRate[2], tvaComponentsViews[2], isReadonlyInvoice),
                    new AndroidEditText(listTextFieldVatRate[3], tvaComponentsViews[3], isReadonlyInvoice)
                },
                1, new AndroidEditText(editTextVatFreeAmount, null, false), new AndroidEditText(editTextTips, null, false));
        }
        public void InitAutoFill()
        {
            if (SettingsHelpers.HasSocialReason(ViewModel.Current.CompanySettings))
            {
                // Auto-fill from the VAT number is wired only when the company settings have a
                // social reason; the lookup is not awaited so typing is not blocked.
                autoFillMerchantFieldsBasedOnVat = new AutoFillMobileHelpers(new AndroidEditText(editTextMerchantVatNumber, null, false),
                        value => { _ = AutoFillMerchantFieldsBasedOnVatNumber(value); });
            }
        }
        private void HideAndDeleteSubValue(object sender, EventArgs e)
        {
            var tag = (sender as ImageButton).Tag.ConvertTagToInt();
            // The tag of the pressed button says which VAT line is removed; the line count drops
            // first so TVAlines then indexes the line view to hide.
            vatMobileHelper.SetLineCount(vatMobileHelper.TVAlines - 1, tag);

            tvaComponentsViews.ElementAt(vatMobileHelper.TVAlines).Visibility = ViewStates.Gone;
            // The first line view follows the second one's visibility, so with only one line left
            // the per-line block collapses back to the single VAT field.
            tvaComponentsViews.ElementAt(0).Visibility = tvaComponentsViews.ElementAt(1).Visibility;
            txtVatRate.Visibility = editTextVatRate.Visibility;

        }
        private void ShowAndAddSubValue(object sender, EventArgs e)
        {
            // At most four VAT lines exist, matching the four line fields passed to the VAT
            // helper.
            if (vatMobileHelper.TVAlines < 4)
            {
                // Going from one line to two also shows the first line view, since a single line
                // is entered through the main VAT fields.
                if (vatMobileHelper.TVAlines == 1)
                {
                    tvaComponentsViews.ElementAt(0).Visibility = ViewStates.Visible;
                }
                tvaComponentsViews.ElementAt(vatMobileHelper.TVAlines).Visibility = ViewStates.Visible;
                vatMobileHelper.SetLineCount(vatMobileHelper.TVAlines + 1);
                // With several lines the total VAT and rate come from the lines, so the main
                // fields are locked.
                editTextVatValue.Enabled = false;
                editTextVatRate.Enabled = false;
                txtVatRate.Visibility = editTextVatRate.Visibility;
            }
        }
        #endregion
        public void DisplayValueToReimburseInLocalCurrencyIfNeeded()
        {
            // The converted amount is shown only when an amount is entered, the user's currency
            // differs from the company's and the reimbursement block is visible; otherwise it is
            // hidden and emptied so no stale value remains.
            if (!string.IsNullOrWhiteSpace(editTextValueToReimburse.Text) && !ViewModel.Current.HasSameCurrencyAsCompany() && layoutValueToReimburse.Visibility == ViewStates.Visible)
            {
                viewConvertedValueToReimburse.Visibility = ViewStates.Visible;
                editTextConvertedValueToReimburse.Enabled = false;
                // A failed parse is not checked here, so the conversion then runs on the parsed
                // default.
                ViewModel.Current.TryParseDecimal(editTextValueToReimburse.Text, out decimal currentValueToReimburse);
                decimal ReimbursableValueInLocalCurrency = ViewModel.ComputeValueToReimburseInLocalCurrency(currentValueToReimburse, invoiceValueInCompanyCurrency, invoiceValueInUserLocalCurrency);
                editTextConvertedValueToReimburse.Text = ViewModelHelpers.TryProcessDecimalToString(NoteDeFraisPortable.Model.ViewModel.Current, ReimbursableValueInLocalCurrency, NoteDeFraisPortable.Model.ViewModel.Current.User.GetLocalCurrency());
            }
            else
            {
                viewConvertedValueToReimburse.Visibility = ViewStates.Gone;
                editTextConvertedValueToReimburse.Text = string.Empty;
            }
        }

#if false // repeat: the fuller ReimbursableValueWithRateToDisplay is in AddInvoiceActivity.Recompute.cs
        public async Task ReimbursableValueWithRateToDisplay(Invoice invoice, decimal? units, RulesResult rulesResult, decimal? invoiceValueToReimburse)
        {
            // An explicit value to reimburse wins; otherwise it is computed from the invoice
            // amount and VAT. The pre-rules copy is kept so the raw value can be stored separately
            // from what the rules later change.
            decimal? ValueToReimburse = invoiceValueToReimburse != null ? invoiceValueToReimburse : CalculateInvoice(invoiceAmountWithTax: invoice.Amount, invoiceOrLineVatValue: invoice.VATValue);
            decimal? valueToReimburseBeforeRules = ValueToReimburse;
            decimal? exchangeRate = GetExchangeRate(units, invoice.Amount, invoice.AmountToDisplay);
            (decimal? amountToDisplay, decimal? valueToReimburse, bool? exchangeRateSuccess) = await ViewModel.Current.OnExchangeRateChange(ValueToReimburse, valueToReimburseBeforeRules, invoice.Amount > 0, invoice.AmountToDisplay, exchangeRate, invoice.IsDebitCard());

            invoice.AmountToDisplay = amountToDisplay;

            // A value computed by the rules engine takes priority over the converted amount; it is
            // cleared after use so the same rules result does not override a later edit.
            if (rulesResult?.HasValueToReimburseChanged == true)
            {
                valueToReimburse = rulesResult.ComputedValueToReimburse;
                rulesResult.ComputedValueToReimburse = null;
            }
            else if ((amountToDisplay != null) && (invoice.HasCreditMessage != true) && (rulesResult == null || rulesResult?.RulesValueToReimburse == null || (rulesResult?.RulesValueToReimburse != null && !rulesResult.NeedExceptionRequest)))
            {
                valueToReimburse = ViewModel.Current.TrySettingsRoundValueByDecimalPlaces(amountToDisplay);
            }

            invoice.RawValueToReimburse = valueToReimburseBeforeRules;

            if (exchangeRateSuccess == false)
            {
                // When the exchange-rate call did not succeed, the reimbursable value, the display
                // amount and the raw value are all rounded to the company's decimal places so the
                // form never shows unrounded converted figures; the raw value is rebuilt from the
                // display amount, replacing the pre-rules value set above.
                valueToReimburse = valueToReimburse == null ? null : ViewModel.Current.TrySettingsRoundValueByDecimalPlaces(valueToReimburse);
                invoice.AmountToDisplay = invoice.AmountToDisplay == null ? null : ViewModel.Current.TrySettingsRoundValueByDecimalPlaces(invoice.AmountToDisplay);
                invoice.RawValueToReimburse = amountToDisplay == null ? null : ViewModel.Current.TrySettingsRoundValueByDecimalPlaces(amountToDisplay);
            }
            invoice.ValueToReimburse = valueToReimburse;
            // The rule check runs last, on the raw value, with a zero display amount when none was
            // produced.
            await CheckRuleFromReimbursableValue(invoice, invoice.RawValueToReimburse, units, invoice.AmountToDisplay ?? 0, rulesResult);
        }
#endif

#if false // repeat: the fuller SetDeductedValueToDisplay is in AddInvoiceActivity.ProcessForm.cs
        public async Task SetDeductedValueToDisplay(PaymentInstrument paymentInstrument, Invoice invoice, bool useValueToReimburse)
        {
            // Only for augmented debit-card amounts: the field is filled from the stored value or
            // from the augmented deducted value and then locked. Without a payment instrument and
            // without using the stored value, the field is emptied.
            if (ViewModel.Current.CompanySettings.DebitCardProperties.IsAmountAugmented)
            {
                var deductedValue = useValueToReimburse ? invoice.ValueToReimburse
                    : paymentInstrument != null ? await ViewModel.Current.GetAugmentedDeductedValue(invoice.Amount, paymentInstrument.Amount, invoice.CurrencyCode, NoteDeFraisPortable.Model.ViewModel.Current.User.Currency) : null;

                editTextValueToReimburse.Text = ViewModelHelpers.TryRoundDecimalToStringByDecimalPlaces(deductedValue, ViewModel.Current.CompanySettings);
                editTextValueToReimburse.Enabled = false;
            }
        }
#endif

        public void SetVatFreeAmountsLabels()
        {
            // Lodging categories reuse the VAT-free amount fields for the tourist tax, so all four
            // labels switch together.
            if (this.context.SelectedCategory.IsLodging())
            {
                showVatFreeAmount.Text = NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("invoice.button.showTourismTax");
                hideVATFreeAmount.Text = NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("invoice.button.hideTourismTax");
                editTextVatFreeAmount.Hint = NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("invoice.form.tourismTax");
                lblVatFreeAmount.Text = NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("invoice.form.tourismTax");
            }
            else
            {
                showVatFreeAmount.Text = NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("invoice.button.showVATFreeAmount");
                hideVATFreeAmount.Text = NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("invoice.button.hideVATFreeAmount");
                editTextVatFreeAmount.Hint = NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("invoice.form.vatFreeAmount");
                lblVatFreeAmount.Text = NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("invoice.form.vatFreeAmount");
            }
        }

        private void UpdateDateTimeDisplay()
        {
            // The dialog state always holds exactly one date, falling back to now when the item
            // has no invoice date.
            context.SelectedDates = new DateTime?[] { (item as Invoice)?.GetDateInvoice() ?? DateTime.Now };
            var currentDate = context.SelectedDates.SingleOrDefault();

            if (currentDate != null)
            {
                pickDate.Text = context.SelectedDates?.SingleOrDefault()?.ToLocalizedShortDateString();
            }
        }
#if false // repeat: the fuller OnDateSet is in AddInvoiceActivity.ActivityResult.cs
        private async void OnDateSet(object sender, DatePickerDialog.DateSetEventArgs e)
        {
            context.SelectedDates = new DateTime?[] { e.Date };
            pickDate.Text = e.Date.ToString("d");
            
            // For cash-merchant categories a new date also refreshes the selected merchant.
            var selectedCategory = item is Invoice invoice ? await invoice.GetInvoiceCategory() : null;
            if (selectedCategory?.IsCashMerchant() ?? false)
            {
                await ViewModel.Current.UpdateMerchant(context.SelectedMerchant);
            }
        }
#endif

        protected override Dialog OnCreateDialog(int id)
        {
            switch (id)
            {
                case DATEDIALOGID:
                    // Dialog 0 is the date picker. An unreadable date falls back to the default
                    // date; the month is decreased by one because the Android picker counts months
                    // from zero.
                    var date = pickDate.Text.TryFromLocalizedShortDateString() ?? MobileHelper.GetDefaultDate(false);
                    context.SelectedDates = new DateTime?[] { date };
                    return ThemableViews.ThemeExtensions.CreateDatePickerDialog(this, (sender, e) => OnDateSet(sender, e), date.Year, date.Month - 1, date.Day);
                default:
                    return null;
            }
        }

        #endregion
    }
}
