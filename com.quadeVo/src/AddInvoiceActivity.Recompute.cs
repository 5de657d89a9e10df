/*
 * Keeps the invoice form consistent after a control changes. RecomputeView is one handler shared
 * by a radio group, several text fields and several spinners: it works out which control fired
 * from the sender's type and id and the event-args type, then runs the matching updates against
 * the shared `item`, `context` and view fields. RefreshWithInvoiceFromDb swaps in a stored invoice
 * and reloads the form. ReimbursableValueWithRateToDisplay works out and shows the amount to
 * reimburse, takes off any advance deduction, and then logs an event.
 */
using Android.Views;
using Android.Widget;
using NoteDeFraisPortable.Mobile.Utils;
using com.quadeVo.FormulaireAjout;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Helpers;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using XamlForms.Models;

namespace com.quadeVo
{
    public partial class AddInvoiceActivity : NewItemApplicationPage, View.IOnClickListener
    {
        /// <summary>
        /// Being async void, the caller cannot await this handler, so the awaited steps below can
        /// finish after the event has already returned.
        /// </summary>
        async void RecomputeView(object caller, EventArgs eventArgs)
        {
            Invoice invoice = item as Invoice;
            // Set only by a lodging text change or a real category change, and passed to
            // ShowHideRuleNotification at the end so that the flat-rate rule value is applied only
            // in those cases.
            bool shouldSetValueOnFlatRateRule = false;
            if (caller is RadioGroup &&
                ((RadioGroup)caller).Id == this.radioGroupToReimburse.Id &&
                eventArgs is RadioGroup.CheckedChangeEventArgs)
                ShowOrHideReimbursementRates(invoice);
            else if (caller is TextView && eventArgs is Android.Text.TextChangedEventArgs)
            {
                var t = caller as TextView;

                // Text changes that arrive while the view's window does not have focus are ignored
                // entirely.
                if (t?.HasWindowFocus == true)
                {
                    // Both conversion fields feed the same exchange-rate recomputation.
                    if (t.Id == this.editTextConversion.Id || t.Id == this.editTextConversionRate.Id)
                        await ExchangeRateChanged(caller);
                    else if (t.Id == this.editTextInvoiceValue.Id)
                    {
                        // The invoice value affects both the total's visibility and the
                        // value-driven logic, whereas tips only affect the total's visibility.
                        ShowOrHideTotalValue();
                        await OnValueChanged();
                    }
                    else if (t.Id == this.editTextTips.Id)
                        ShowOrHideTotalValue();
                    else if (t.Id == this.LblTotalValue.Id)
                        await OnValueChanged();
                    else if (t.Id == this.txtLodging.Id) 
                        shouldSetValueOnFlatRateRule = true;
                }
            }
            else if (caller is Spinner && eventArgs is Android.Widget.AdapterView.ItemSelectedEventArgs)
            {
                var spin = caller as Spinner;

                var itemSelectedArgs = eventArgs as Android.Widget.AdapterView.ItemSelectedEventArgs;

                // Returning here also skips the rule notification at the end of the method.
                if (spin == null || itemSelectedArgs == null)
                    return;

                if (spin.Id == context.UIContext.SpinnerCategory.Id && context.UIContext.SpinnerCategory.IsSpinnerTriggred)
                {
                    // The previous category must be read before SelectedCategory is overwritten on
                    // the next line, because the comparison below needs the old value.
                    var previousCat = NoteDeFraisPortable.Model.ViewModel.Current.GetPreviousCategory(invoice, context.SelectedCategory, context.ListActiveCategories);

                    context.SelectedCategory = context.UIContext.SpinnerCategory.SelectedItem;

                    if (itemSelectedArgs.View != null && context.UIContext.SpinnerCategory.IsSpinnerTriggred == true)
                    {
                        // The whole refresh runs only when the category really differs, so
                        // selecting the same category again does nothing; when both ids are null
                        // they compare equal.
                        if (previousCat?.Id != context.SelectedCategory?.Id)
                        {
                            shouldSetValueOnFlatRateRule = true;

                            // Suitable custom fields are recomputed only when the view model has
                            // any custom fields, which keeps the previous list otherwise.
                            if (!NoteDeFraisPortable.Model.ViewModel.Current.CustomFields.IsNullOrEmpty())
                                context.SuitableCustomFields = NoteDeFraisPortable.Model.ViewModel.Current.GetSuitableCustomFields(context.SelectedCategory, CustomFieldUseTypeEnum.CategoryToInvoice);

                            ShowOrHideReimbursementRates(invoice);

                            SetVatFreeAmountsLabels();

                            CheckFieldsState(context.SelectedCategory, invoice);

                            // This runs after SuitableCustomFields and the field states have been
                            // updated, so the custom fields are built for the new category.
                            CustomFieldHelpers.SetCustomFields(
                                invoice,
                                context,
                                null,
                                NoteDeFraisPortable.Model.ViewModel.Current.SetCustomFieldContentAfterValueChanged,
                                NoteDeFraisPortable.Model.ViewModel.Current
                            );

                            // check project field display
                            bool shouldDisplayProject = NoteDeFraisPortable.Model.ViewModel.Current.ShouldDisplayProject(
                                invoice,
                                context.SelectedCategory,
                                context.SelectedCountry,
                                context.GetSelectedCustomFieldValues(),
                                context.SelectedDates
                            );

                            await Bratera.Helpers.CustomFieldHelpers.ShowOrHideProject(
                                shouldDisplayProject,
                                context,
                                invoice,
                                shouldResetProject,
                                null,
                                NoteDeFraisPortable.Model.ViewModel.Current.SetCustomFieldContentAfterProjectChanged,
                                this.RunOnUiThread,
                                NoteDeFraisPortable.Model.ViewModel.Current
                            );

                            // The social-reason view is looked up again and takes the same
                            // visibility as the merchant-name view.
                            socialReasonView = GetSocialReasonView();

                            if (socialReasonView != null)
                            {
                                socialReasonView.Visibility = viewMerchantName.Visibility;
                            }

                            // Categories with units get the units view refreshed, and any other
                            // category (or no category) hides the lodging view.
                            if (context.SelectedCategory != null && context.SelectedCategory.HasUnits())
                            {
                                UpdateUnitsView(invoice);
                            }
                            else
                            {
                                viewLodging.Visibility = ViewStates.Gone;
                            }

                            // check if we must check the reimbursable checkbox
                            NoteDeFraisPortable.Model.ViewModel.CheckReimbursableCheckBoxIfNeeded(
                                ref this.isShownPaymentInstrument,
                                GetSelectedPaymentInstrument(invoice)?.AccountType,
                                GetHiddenFieldsForAllCatgoriesList(),
                                context.SelectedCountry,
                                context.SelectedCategory,
                                isReadOnly => context.UIContext.ToReimBurseCheckBox.SetReadOnly(isReadOnly),
                                NoteDeFraisPortable.Model.ViewModel.Current
                            );

                            // The call above updates isShownPaymentInstrument through its ref
                            // parameter; when it ends up false, the reimburse checkbox is made
                            // editable again.
                            if (!this.isShownPaymentInstrument)
                                context.UIContext.ToReimBurseCheckBox.SetReadOnly(false);
                        }
                    }
                }
                else if (spin.Id == this.spinnerRate.Id)
                {
                    // A null adapter casts to null and just skips the refresh notification, but an
                    // adapter of another type would make the cast throw.
                    var spinAdapter = ((CustomAdapterSpinner<DecimalRateUIModel>)this.spinnerRate.Adapter);

                    if (spinAdapter != null)
                        spinAdapter.NotifyDataSetChanged();

                    // Changing the rate changes the conversion, so the converted amount is
                    // recomputed and shown again.
                    await ConvertCurrencyAndDisplay();
                }
                else if (spin.Id == this.spinnerPaymentInstrument.Id)
                {
                    if (itemSelectedArgs.View != null && AndroidSpinnerPaymentInstrument.IsSpinnerTriggred)
                    {
                        var currentPaymentInstrument = GetSelectedPaymentInstrument(invoice);

                        var paymentInstrumentAccountType = currentPaymentInstrument?.AccountType;

                        // An existing invoice that keeps its saved payment instrument keeps its
                        // saved reimburse choice. In every other case a Corporate account selects
                        // "No", and any other account type, or a null one, selects "Yes". For
                        // example, a new invoice paid with a Corporate card gets "No".
                        var toReimburseViewId = !context.IsNewItem &&
                        currentPaymentInstrument?.Id == invoice?.PaymentInstrument_Id
                            ? invoice.GetIsToReimburse() ? this.toReimburseYes.Id : this.toReimburseNo.Id
                            : paymentInstrumentAccountType == PaymentInstrumentAccountType.Corporate
                                ? this.toReimburseNo.Id
                                : this.toReimburseYes.Id;

                        this.radioGroupToReimburse.Check(toReimburseViewId);

                        // The selection is also stored on a static ViewModel property.
                        NoteDeFraisPortable.Model.ViewModel.SelectedPaymentInstrumentFromXamlForms = currentPaymentInstrument;
                    }
                }
                else if (spin.Id == context.UIContext.SpinnerIsReceipt.Id)
                {
                    if (context.UIContext.SpinnerIsReceipt.IsSpinnerTriggred)
                        OnIsReceiptChanged(spin, itemSelectedArgs);
                }
            }

            // This runs after whichever branch was taken, but only when the category spinner
            // exists and has at least one item.
            if (context.UIContext.SpinnerCategory != null &&
                context.UIContext.SpinnerCategory.Count > 0)
            {
                ShowHideRuleNotification(invoice, context.SelectedSpinnerCustomFieldValuesDic, shouldSetValueOnFlatRateRule);
            }
        }

        /// <summary>
        /// The order matters: the item is replaced first, the form is refilled from the invoice id,
        /// local state is rebuilt, and only then is DoOnStart run on the fresh invoice.
        /// </summary>
        private async Task RefreshWithInvoiceFromDb(Invoice invoiceFromDb)
        {
            item = invoiceFromDb;

            await GetItemAndFillForm(invoiceFromDb.Id);

            await InitLocalItem(true, false);

            DoOnStart(invoiceFromDb);
        }

        private async Task ReimbursableValueWithRateToDisplay(Invoice invoice, decimal? units, RulesResult rulesResult, decimal? invoiceValueToReimburse)
        {
            // This is the default saved value, so when no reimbursable rate applies, the
            // company-currency value is what gets saved.
            valueToReimburseToSave = invoiceValueInCompanyCurrency;

            // Because && binds tighter than ||, this is true either for a ceiling or flat-rate
            // rule, or when the company has reimbursable rates and both a category and a
            // reimbursement rate are selected.
            bool hasReimbursableRates =
                rulesResult != null && Bratera.Helpers.RulesHelpers.isRuleTypeReimbursableByCeilingOrFlatRate(rulesResult.RuleType) ||
                NoteDeFraisPortable.Model.ViewModel.Current.User.CompanyConfigurationSettings.HasReimbursableRates()
                && context.SelectedCategory != null
                && GetSelectedReimbursementRate() != null;

            if (hasReimbursableRates)
            {
                layoutValueToReimburse.Visibility = ViewStates.Visible;

                var computedValueToReimburse = await Bratera.Helpers.RulesHelpers.GetComputedValueToReimburse(
                    invoice,
                    units,
                    rulesResult,
                    invoiceValueToReimburse,
                    exceptionAsked,
                    SelectedCurrency,
                    context.SelectedCategory,
                    GetInvoiceTotalValue(),
                    invoiceValueInCompanyCurrency,
                    GetPickDateAsDateTime(),
                    GetSelectedReimbursementRate(),
                    IsToReimburse(),
                    context.IsNewItem,
                    selectedGuests,
                    NoteDeFraisPortable.Model.ViewModel.Current
                );

                // When an exception is requested on an editable invoice, the signed result is
                // shown. Otherwise a nonzero result is shown as its absolute value in the user's
                // currency, and zero is formatted with the user's local currency.
                if (exceptionAsked &&
                    invoice != null && !invoice.IsReadOnly)
                    editTextValueToReimburse.Text = NoteDeFraisPortable.Model.ViewModel.Current.TryProcessDecimalToString(computedValueToReimburse, NoteDeFraisPortable.Model.ViewModel.Current.User.Currency);
                else if (computedValueToReimburse != decimal.Zero)
                    editTextValueToReimburse.Text = NoteDeFraisPortable.Model.ViewModel.Current.TryProcessDecimalToString(System.Math.Abs(computedValueToReimburse), NoteDeFraisPortable.Model.ViewModel.Current.User.Currency);
                else
                    editTextValueToReimburse.Text = NoteDeFraisPortable.Model.ViewModel.Current.TryProcessDecimalToString(decimal.Zero, NoteDeFraisPortable.Model.ViewModel.Current.User.GetLocalCurrency());

                valueToReimburseFieldEnabled =
                    NoteDeFraisPortable.Model.ViewModel.Current.IsTotalToReimburseEnabled(rulesResult, invoice);

                // Only a Rest rule with an enabled field goes on to the exception-request UI;
                // every other case locks the field and hides both edit toggles.
                if (rulesResult != null
                    && rulesResult.RuleType == RuleType.Rest
                    && valueToReimburseFieldEnabled)
                {
                    await ShowOrHideExceptionRequest(exceptionAsked, rulesResult);
                }
                else
                {
                    editTextValueToReimburse.Enabled = false;
                    enableEditTotalToreimburse.Visibility = disableEditTotalToreimburse.Visibility = ViewStates.Gone;
                }

                // The saved value is the displayed text, so it carries the same formatting as the
                // field.
                valueToReimburseToSave = editTextValueToReimburse.Text;
            }
            else
            {
                // With no rates, the converted amount is also hidden and its text cleared so that
                // no stale value remains.
                layoutValueToReimburse.Visibility = ViewStates.Gone;
                viewConvertedValueToReimburse.Visibility = ViewStates.Gone;
                editTextConvertedValueToReimburse.Text = String.Empty;
            }

            var selectedPaymentInstrument = GetSelectedPaymentInstrument(invoice);

            // if advance corporate account, we need to display deductedValueFromAdvanceLabel
            if (isSelectedAdvancePaymentInstrument())
            {
                // For an advance account, the reimburse layout is shown and locked even when no
                // rate applied above.
                await SetDeductedValueToDisplay(selectedPaymentInstrument!, invoice, hasReimbursableRates);

                layoutValueToReimburse.Visibility = ViewStates.Visible;
                editTextValueToReimburse.Enabled = false;

                if (!string.IsNullOrWhiteSpace(deductedValueFromAdvanceLabel.Text))
                {
                    NoteDeFraisPortable.Model.ViewModel.Current.TryParseDecimal(
                        deductedValueFromAdvanceLabel.Text, out decimal valueDeducted);

                    // If the advance's remaining balance (null counts as zero) exceeds the
                    // deducted amount, the advance covers everything and nothing is left to
                    // reimburse.
                    if ((selectedPaymentInstrument.RemainingBalance ?? decimal.Zero) > valueDeducted)
                    {
                        editTextValueToReimburse.Text = NoteDeFraisPortable.Model.ViewModel.Current.TryProcessDecimalToString(decimal.Zero, NoteDeFraisPortable.Model.ViewModel.Current.User.Currency);
                    }
                    else
                    {
                        // The deducted label is converted from the payment instrument's currency
                        // into the user's currency on the invoice date before it is compared with
                        // the total.
                        var cuurencyRate = await NoteDeFraisPortable.Model.ViewModel.Current.ConvertValue(
                          selectedPaymentInstrument?.Currency,
                          invoice.GetDateInvoice(),
                          deductedValueFromAdvanceLabel.Text,
                          NoteDeFraisPortable.Model.ViewModel.Current.User.Currency);

                        // A failed or null conversion becomes zero, which leaves the total
                        // unreduced.
                        var deductedValue = cuurencyRate.GetValueOrDefault();

                        // Depending on the branch above, valueToReimburseToSave holds either the
                        // displayed reimbursable text or the company-currency value.
                        NoteDeFraisPortable.Model.ViewModel.Current.TryParseDecimal(valueToReimburseToSave, out decimal totalToReim);

                        // Only the deducted value is rounded to the user's currency before the
                        // subtraction. For example, a total of 100 with 60 deducted shows 40,
                        // while 120 deducted shows 0 and never a negative amount.
                        editTextValueToReimburse.Text =
                            totalToReim > deductedValue
                                ? NoteDeFraisPortable.Model.ViewModel.Current.TryProcessDecimalToString(totalToReim - deductedValue.RoundForCurrency(NoteDeFraisPortable.Model.ViewModel.Current.User.Currency), NoteDeFraisPortable.Model.ViewModel.Current.User.Currency)
                                : NoteDeFraisPortable.Model.ViewModel.Current.TryProcessDecimalToString(decimal.Zero, NoteDeFraisPortable.Model.ViewModel.Current.User.Currency);
                    }
                }
            }

            // Telemetry payload describing the reimbursable value that was just computed.
            Dictionary<string, string> dictionary = new Dictionary<string, string>();

            dictionary.Add("invoiceId", invoice?.Id.ToString());
            dictionary.Add("Calculated Value To riemburse: ", editTextValueToReimburse.Text);
            dictionary.Add("Is Exception Asked", exceptionAsked.ToString());
            dictionary.Add("RuleId", rulesResult?.Id.ToString());
            // The affected rule ids are joined with commas; the null-conditional Select passes
            // null through when there are no current rules.
            dictionary.Add("CurrentInvoiceAffectedRules", ViewModel.TryJoinString(", ", ViewModel.Current.CurrentInvoiceAffectedRules?.Select(r => r.Id.ToString())));

            // The event is sent under this method's name so that the logged values can be traced
            // back to this computation.
            ViewModel.Current.Device.AppCenterTrackEvent("AddInvoiceActivity.ReimbursableValueWithRateToDisplay", dictionary);
        }
    }
}
