/*
 * Handles the UI events of the invoice-creation screen, mostly by forwarding each click, focus or
 * text change to members of the partial activity. The two reimbursement handlers reset
 * exception-request flags before they await the edit or exception flow and then recompute the
 * displayed reimbursable value, so the order of reset, await and recalculation matters. Two
 * social-reason helpers look up the custom field whose external id is "SocialReason". One writes
 * OCR text into that field's stored value, and the other finds the field's row in the details
 * layout by its tag. The currency and country pickers are launched as separate activities.
 */
using System;
using System.Linq;

using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.App;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;

using XamlForms.Models;
using XamlForms.Utils;

using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.WebService;

using com.quadevo.bratera;
using com.quadeVo.FormulaireAjout;

using Bratera.Mobile;
using Bratera.Foundations.Globalization;
using Bratera.Foundations.DotNetExtensions;
using Microsoft.AppCenter.Crashes;

namespace com.quadeVo
{
    public partial class AddInvoiceActivity : NewItemApplicationPage, View.IOnClickListener
    {
        /// <summary>
        /// Writes the recognized social reason into the stored text-box value of the OCR custom
        /// field. Nothing changes when the field is not found, its id is empty, or no value is
        /// stored or the stored value is not a text box.
        /// </summary>
        private void UpdateSocialReasonCF(string socialReason)
        {
            var socialReasonCustomField = ViewModel.Current.GetOCRCustomFieldByExternalId("SocialReason");

            if (socialReasonCustomField?.Id is Guid cfId && !cfId.IsNullOrEmpty())
            {
                context.SelectedCustomFieldValuesObjects.TryGetValue(cfId, out var cfValue);

                if (cfValue is { } && cfValue.IsITextBox())
                {
                    var itemCfValue = cfValue.ParseToITextBox();
                    // A null reason is stored as an empty string, so the text box never holds
                    // null.
                    itemCfValue.Text = socialReason ?? string.Empty;

                    // The parsed object is written back under the same id, so the dictionary holds
                    // the edited text box.
                    context.SelectedCustomFieldValuesObjects[cfId] = itemCfValue;
                }
            }
        }

        /// <summary>
        /// The field is looked up in context.SuitableCustomFields here, not through the view model
        /// as in UpdateSocialReasonCF. Each child of the details list is matched by comparing its
        /// custom-field tag with the field id as a string. The method returns null when there is no
        /// such field or no row carries that tag.
        /// </summary>
        private LinearLayout GetSocialReasonView()
        {
            var socialReasonCustomField = context.SuitableCustomFields?.Where(cf => "SocialReason".Equals(cf.ExternalId))?.FirstOrDefault();

            if (socialReasonCustomField?.Id.ToString() is string socialReasonCustomFieldId && !string.IsNullOrEmpty(socialReasonCustomFieldId))
            {
                for (int index = 0; index < detailsElements.ChildCount; index++)
                {
                    if (detailsElements.GetChildAt(index).GetTag(context.UIContext.CustomFieldTagAsKey)?.ToString() == socialReasonCustomFieldId)
                    {
                        // The cast throws InvalidCastException if the tagged row is not a
                        // LinearLayout.
                        return (LinearLayout)detailsElements.GetChildAt(index);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Only the automatic-request flag is cleared. The value is recomputed after the edit flow
        /// completes, using a unit price that depends on the category, the lodging text and the
        /// selected guests.
        /// </summary>
        private async void OnTotalToReimburseClicked(object sender, EventArgs eventArgs)
        {
            exceptionRequestAutoAsked = false;

            await EditTotalToReimburseClicked();

            decimal unitPrice = ViewModel.Current.GetUnitsByCategory(context.SelectedCategory, txtLodging.Text, selectedGuests);

            await ReimbursableValueWithRateToDisplay(item as Invoice, unitPrice, currentRulesResult, GetValueToReimburseFromInvoice(item as Invoice));
        }

        /// <summary>
        /// Unlike the handler above, this one also clears exceptionAsked. It passes false to
        /// ShowOrHideExceptionRequest before recomputing the reimbursable value.
        /// </summary>
        private async void OnEditTotalToReimburseClicked(object sender, EventArgs eventArgs)
        {
            exceptionAsked = false;
            exceptionRequestAutoAsked = false;

            await ShowOrHideExceptionRequest(exceptionAsked, currentRulesResult);

            decimal unitPrice = ViewModel.Current.GetUnitsByCategory(context.SelectedCategory, txtLodging.Text, selectedGuests);

            await ReimbursableValueWithRateToDisplay(item as Invoice, unitPrice, currentRulesResult, GetValueToReimburseFromInvoice(item as Invoice));
        }

        private async void OnEditMerchantNameEditTextClicked(object a, EventArgs b)
        {
            // The merchant-name autofill method is handed to the selector page as its callback.
            ViewModel.NavigationService.ShowAutoCompleteCompaniesSelectorPage(AutoFillMerchantFieldsBasedOnMerchantName);
        }

        private async void MerchantVatNumberTextChange(string vatNumber)
        {
            await AutoFillMerchantFieldsBasedOnVatNumber(vatNumber);
        }

        private void OnCustomFieldValueChanged(Guid customFieldId, object value)
        {
            CustomFieldValueChanged(customFieldId, value);
        }

        private void DisplayValueToReimburseInLocalCurrencyIfNeeded(object sender, Android.Text.TextChangedEventArgs events)
        {
            DisplayValueToReimburseInLocalCurrencyIfNeeded();
        }

        private void OnPickDateClicked(object a, EventArgs b)
        {
            // OnCreateDialog can return null for this id, and then no dialog is shown.
            var dialog = OnCreateDialog(DATEDIALOGID);

            if (dialog is null)
            {
                return;
            }

            dialog.ShowSafe(this);
        }

        private void OnPickDateFocusChanged(object a, View.FocusChangeEventArgs b)
        {
            // The dialog opens only when the field gains focus, so losing focus does nothing.
            if (pickDate.HasFocus)
            {
                var dialog = OnCreateDialog(DATEDIALOGID);

                if (dialog is null)
                {
                    return;
                }

                dialog.ShowSafe(this);
            }
        }

        private void OnViewHeaderClicked(object a, EventArgs b)
        {
            HideShowDetailElements();
        }

        private void OnRelativeLayoutCustomFieldsHeaderClicked(object a, EventArgs b)
        {
            HideShowDetailElements();
        }

        private void OnLinearLayoutVatFreeHeaderClicked(object a, EventArgs b)
        {
            // Toggles the section: a visible layout is hidden, and a hidden or gone one is shown.
            var isVatFreeAmountLayoutVisible = (ViewStates)vatFreeAmountLayout.Visibility == ViewStates.Visible;
            ShowOrHideVatFreeAmount(!isVatFreeAmountLayoutVisible);
        }

        private void OnRelativeLayoutVatFreeHeaderClicked(object a, EventArgs b)
        {
            var isVatFreeAmountLayoutVisible = (ViewStates)vatFreeAmountLayout.Visibility == ViewStates.Visible;
            ShowOrHideVatFreeAmount(!isVatFreeAmountLayoutVisible);
            // Unlike the LinearLayout header handler, this one also recomputes VAT, which is
            // skipped when no helper exists.
            vatMobileHelper?.RecomputeVat();
        }

        private void OnCurrencyEditTextClicked(object a, EventArgs b)
        {
            Intent intent = new Intent(this, typeof(CurrencySelectorActivity));
            StartActivity(intent);
        }

        private void OnCountryEditTextClicked(object a, EventArgs b)
        {
            Intent intent = new Intent(this, typeof(CountrySelectorActivity));
            StartActivity(intent);
        }

        private void OnTextViewInviteClicked(object a, EventArgs b)
        {
            ViewCoworkersClicked();
        }

        private void OnViewTransactionsClicked(object a, EventArgs b)
        {
            ViewTransactionsClicked();
        }

        private void OnViewAttachedFilesClicked(object a, EventArgs b)
        {
            NavigateToAttachedFilesActivity("NoteDeFraisPortable.Model.Invoice");
        }

        private async void OnViewTranslatedInvoiceClicked(object sender, EventArgs eventArgs)
        {
            await ViewTranslatedInvoiceClicked();
        }

        private void OnEditVATExceptionClicked(object a, EventArgs b)
        {
            ShowTagsListPopup();
        }

        private void OnImageViewHelpCameraFlashClicked(object a, EventArgs b)
        {
            ImageFeaturesInfoIconClicked();
        }

        private void OnInvoiceSplitViewClicked(object a, EventArgs b)
        {
            // The split view opens the same coworker flow as the invite text.
            ViewCoworkersClicked();
        }

        private void mbtnAddExpense_Click(object senser, View.TouchEventArgs events)
        {
            HideKeyBord();
        }

        private void toReimburseRadioButton_CheckedChange(object sender, RadioGroup.CheckedChangeEventArgs events)
        {
            // Always passes true, whichever radio button was checked.
            OnIsCreditChanged(true);
        }

        private void OnPerdiemDetailsClicked(object a, EventArgs b)
        {
            NavigateToPerdiemDetailsPage();
        }

        private bool IsCustomFieldHiddenInLargeDisplayMode(CustomField c)
        {
            // A field is hidden when its invoice-form position is at or beyond the integer
            // resource. For example, with a resource value of 5, positions 0 to 4 stay visible and
            // positions from 5 onward are hidden.
            return c.GetPosition(FormTypeEnum.Invoice) >= Resources.GetInteger(Resource.Integer.tabnumberCorporateCardforInvoiceCreationActivity);
        }
    }
}
