/*
 * Fills the invoice form from an Invoice and keeps rule feedback, the OCR state and the image path
 * in step with it. GetItemAndFillForm copies the invoice fields into the widgets and loads the
 * image. It then sets up spinners and custom fields, whose change callbacks call
 * ShowHideRuleNotification, and works out the currency and conversion display.
 * DoShowHideRuleNotification runs the rules, stores the result and the computed budget in
 * currentRulesResult and currentRuleBudget, and then updates the shown value and notifications.
 * UpdateInvoiceModel reacts to the payment OCR state of an invoice, and GetTempPath picks either a
 * local image path or one fetched through the view model.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Acr.UserDialogs;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Runtime;


using Bratera.Foundations.Globalization;
using Bratera.Foundations.DotNetExtensions;

using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;

using Bratera.Helpers;

using Bratera.Service.Common.Model;

using NoteDeFraisPortable.Model.DB;

using System;

using static NoteDeFraisPortable.Model.DB.MileageMobileHelpers;

using Color = Android.Graphics.Color;
using Debug = System.Diagnostics.Debug;
using Application = Android.App.Application;
using Bratera.Service.Common;

namespace com.quadeVo
{
	public partial class AddInvoiceActivity : FormulaireAjout.NewItemApplicationPage, View.IOnClickListener
	{
		/// <summary>
		/// Does nothing for a null invoice. The steps run in a fixed order: check the rules, store
		/// the result, compute the budget from it, decide exceptionAsked, then refresh the display,
		/// because each step reads what the one before it stored.
		/// </summary>
		async Task DoShowHideRuleNotification(Invoice invoice, Dictionary<Guid, CustomFieldValue> customFieldValues, bool shouldSetValueOnFlatRateRule)
		{
            if (invoice != null)
            {
                Category category = context.SelectedCategory;

                // The same computedUnits value goes to CheckRules, the budget computation and the
                // display, so all three work from one unit count.
                decimal computedUnits = ViewModel.Current.GetUnitsByCategory(category,      
                        txtLodging.Text, selectedGuests);
                string invoiceTotalValue = GetInvoiceTotalValue();
                var customFieldValueIds = ViewModel.ConvertCustomFieldValueIdToString(
                    customFieldValues);

                // The currency passed is the symbol of the selected currency, or invoice.Currency
                // when none is selected. The amount passed is the value in company currency, and
                // only the first selected date is used.
                var rulesResult = await Bratera.Helpers.RulesHelpers.CheckRules(
                    ViewModel.Current,
                    category,
                    computedUnits,
                    invoiceValueInCompanyCurrency,
                    SelectedCurrency?.Symbol ?? invoice.Currency,
                    context.UIContext.BillableCheckBox.IsChecked(), IsToReimburse(), context.SelectedCountry,
                    ViewModel.HasContactByType(selectedGuests, true),
                    ViewModel.HasContactByType(selectedGuests, false),
                    context.SelectedDates?.First(),
                    GetSelectedReimbursementRate(), 
                    customFields: customFieldValueIds,
                    projectId: context.SelectedProject?.Id,
                    shouldSetValueOnFlatRateRule: shouldSetValueOnFlatRateRule, 
                    invoiceValue: invoiceTotalValue,
                    invoiceId: invoice.Id,
                    guests:selectedGuests
                );

                // A null result leaves currentRulesResult and currentRuleBudget as the previous
                // evaluation left them, and none of the display is touched.
                if (rulesResult != null)
                {
                    currentRulesResult = rulesResult;

                    // Must run after currentRulesResult is assigned, because the budget is derived
                    // from that result.
                    currentRuleBudget = await Bratera.Helpers.RulesHelpers.GetComputedValueToReimburse(invoice,
                        computedUnits,
                        currentRulesResult,
                        GetValueToReimburseFromInvoice(invoice),
                        false, SelectedCurrency,
                        context.SelectedCategory,
                        GetInvoiceTotalValue(),
                        invoiceValueInCompanyCurrency,
                        GetPickDateAsDateTime(),
                        GetSelectedReimbursementRate(),
                        IsToReimburse(),
                        context.IsNewItem,
                        selectedGuests,
                        ViewModel.Current);

                    // exceptionAsked is only recomputed when the rule allows exceptions and the
                    // helper agrees, given exceptionRequestAutoAsked and the invoice state.
                    // Otherwise it keeps its earlier value.
                    if (ViewModel.Current.DoesRuleAllowExceptions(currentRulesResult) &&
                        ViewModelHelpers.ShouldExceptionAskedBeComputed(exceptionRequestAutoAsked, invoice.State))
                    {
                        exceptionAsked = ViewModel.Current.IsValueToReimburseDifferentFromRule(invoice.ValueToReimburse, currentRuleBudget);
                    }

                    await ReimbursableValueWithRateToDisplay(invoice, computedUnits, currentRulesResult,GetValueToReimburseFromInvoice(invoice));

                    // The rule colour and notification are only applied to invoices that are
                    // editable and not tracked in payment OCR. The out state is not used here.
                    if (!invoice.IsReadOnly && !InvoicesHelpersExtenstions.IsInvoiceInPaymentOcr(invoice.Id, out var state))
                    {
                        SetRuleBackgroundColor(currentRulesResult, readOnlyIndicator, !readOnlyIndicator.isCollapsed);
                        SetRulesNotification(currentRulesResult, readOnlyIndicator);
                    }

                    // Runs last so that the value and currency it sets reflect the rule result
                    // just stored.
                    SetValueAnCurrencyOfInvoice(shouldSetValueOnFlatRateRule, currentRulesResult, computedUnits,
                        context.SelectedDates.FirstOrDefault(), SelectedCurrency?.Symbol, context.IsNewItem, editTextInvoiceValue.Text);
                }
            }
		}

        /// <summary>
        /// Always returns the same invoice it was given. It only acts when the invoice is tracked
        /// in payment OCR and its state is InProgress or Success; any other state leaves the form
        /// as it is.
        /// </summary>
        public async Task<ABindableWithSyncStateAndReadOnly> UpdateInvoiceModel(Invoice invoice)
        {
            if (invoice != null && InvoicesHelpersExtenstions.IsInvoiceInPaymentOcr(invoice.Id, out var state))
            {
                if (state == PaymentOcrReceiptState.InProgress)
                {
                    // While OCR is in progress, coworkers, transactions and tags stay usable, but
                    // the photo area is locked and the OCR indicator is shown.
                    UpdateOcrFields(true);
                    viewCoworkers.Enabled = true;
                    viewTransactions.Enabled = true;
                    viewShowTag.Enabled = true;
                    relativeLayoutPhoto.Enabled = false;

                    ShowOrHidePaymentOcrIndicator(true);
                }
                else if (state == PaymentOcrReceiptState.Success)
                {
                    UpdateOcrFields(false);
                    // Merchant fields are only overwritten when OCR produced a non-null value, so
                    // text already in the form survives a missing field.
                    if (invoice.MerchantCity != null)
                    {
                        editTextMerchantCity.Text = invoice.MerchantCity;
                    }

                    if (invoice.MerchantVatNumber != null)
                    {
                        editTextMerchantVatNumber.Text = invoice.MerchantVatNumber;
                    }
                    if (invoice.MerchantZipCode != null)
                    {
                        editTextMerchantZipCode.Text = invoice.MerchantZipCode;
                    }
                    SetVatToEditText(invoice);
                    txtVatRate.Visibility = editTextVatRate.Visibility;

                    // The category is looked up from the string form of Category_Id, and the
                    // spinner is refreshed afterwards so that it shows the category just set.
                    context.SelectedCategory =
                        ViewModel.Current.GetCategory(invoice.Category_Id?.ToString());
                    CustomFieldHelpers.RefreshCategorySpinner(invoice,
                        context);

                    var category = context.SelectedCategory;
                    if (category != null && category.HasUnits())
                    {
                        UpdateUnitsView(invoice);
                    }

                    relativeLayoutPhoto.Enabled = true;
                    ShowOrHidePaymentOcrIndicator(false);

                    // Clearing the OCR state and unsubscribing from ModelChanged ends tracking, so
                    // a later model change does not run this success branch again through that
                    // handler.
                    ViewModel.Current.UpdateInvoicePaymentOcrState(invoice.Id, null);
                    ViewModel.Current.ModelChanged -= Current_ItemProcessingStateChanged;
                }
            }

            return invoice;
        }

		public async Task<ABindableWithSyncStateAndReadOnly> GetItemAndFillForm(Invoice invoice)
		{
			photoSource = invoice.PhotoSource;
            // Set before the rule evaluations triggered below, since
            // ShouldExceptionAskedBeComputed reads it in DoShowHideRuleNotification.
            exceptionRequestAutoAsked = true;

            InitVatMobileHelper(invoice.IsReadOnly);

            pc.Text = invoice.Name;
			editTextNote.Text = invoice.Description;
			editTextInvoiceValue.Text = ViewModel.Current.GetInvoiceValueToDisplay(invoice);
			editTextMerchantCity.Text = invoice.MerchantCity ?? null;
			editTextMerchantZipCode.Text = invoice.MerchantZipCode ?? null;
			editTextMerchantAddress.Text = invoice.MerchantAddress ?? null;
			editTextMerchantVatNumber.Text = invoice.MerchantVatNumber ?? null;
			editTextMerchantName.Text = invoice.MerchantName;
			// Falls back to the default country code when the invoice has no merchant country.
			editTextCountry.Text = invoice.MerchantCountry ?? ViewModel.Current.GetDefaultCountryCode();
			radioGroupToReimburse.Check(invoice.GetIsToReimburse() ? toReimburseYes.Id : toReimburseNo.Id);
			CustomFieldHelpers.SetBillableInvoice(() => invoice?.GetIsBillable(),
				context.UIContext.BillableCheckBox);
			SetVatToEditText(invoice);
			txtVatRate.Visibility = editTextVatRate.Visibility;
			SetTagViewVisibilty(invoice);

			// Entered for image files that have a photo, or for a file type equal to "pdf" in any
			// letter case. A user who may not see the invoice image gets the logopdf drawable
			// instead.
			if ((invoice.HasPhoto && invoice.GetFileTypeIsImage()) || invoice.FileType?.ToLower() == "pdf")
			{
				if (ViewModel.Current.AllowedToSeeInvoiceImage(invoice.PhotoSource))
				{
					await SetImage(invoice);
				}
				else
				{
					imageViewInvoice.SetImageResource(Resource.Drawable.logopdf);
				}
			}

			FillingSpinner(invoice, false);


			// Both custom-field helpers get a callback that re-runs the rule notification with the
			// new values whenever a custom field changes.
			CustomFieldHelpers.SetCustomFields(invoice, context, null,
					(customFieldsHolder, values, shouldSetValue) => ShowHideRuleNotification(invoice, values, shouldSetValue),
					ViewModel.Current);

			CustomFieldHelpers.FillCustomFields(invoice, context);
			CustomFieldHelpers.RefreshAllCustomFieldsDropDown(
			    					invoice,
			    					null,
			    					context,
			    					null,
			    					(customFieldsHolder, values, shouldSetValue) => ShowHideRuleNotification(invoice, values, shouldSetValue),
			    					ViewModel.Current,
									null);

			// The initial rule check only runs for editable invoices; read-only ones keep whatever
			// rule display they already have.
			if (!invoice.IsReadOnly)
			{
				ShowHideRuleNotification(invoice, context.SelectedSpinnerCustomFieldValuesDic, false);
			}

			var selectedCategory = context.SelectedCategory;

			if (selectedCategory != null && selectedCategory.HasUnits())
			{
				UpdateUnitsView(invoice);
			}

			// A blank invoice currency is filled in first, because GetSelectedCurrency below reads
			// invoice.Currency.
			if (string.IsNullOrWhiteSpace(invoice.Currency))
			{
				ViewModel.Current.SetInvoiceCurrencyAndLog(invoice, SelectedCurrency);
			}

			SelectedCurrency = ViewModel.Current.GetSelectedCurrency(
												context.IsNewItem,
												ViewModel.SelectedCurrencyFromXamlForms, 
												invoice.Currency, 
												SelectedCurrency,
												ViewModel.SelectedCountryFromXamlForms);

            ShowOrHideReimbursementRates(invoice);
            ShowOrHideTotalValue();

			// The conversion view is only shown when a local-currency value exists and the invoice
			// currency differs from the user's local currency.
			if (invoice != null && invoice.ValueInLocalCurrency != null && (!invoice.Currency.Equals(ViewModel.Current.User.GetLocalCurrency())))
			{
				invoiceValueInCompanyCurrency = invoice.ExtendedInvoice?.ValueInCurrencyStr;

				viewConversion.Visibility = ViewStates.Visible;
				editTextConversion.Text = ViewModel.Current.TryProcessDecimalToString(invoice.ValueInLocalCurrency.Value);

				// The displayed rate is derived from the converted amount text and the invoice
				// total in the invoice currency.
				editTextConversionRate.Text = ViewModel.Current.ComputeConvertedRate(invoice,
					editTextConversion.Text,
					GetInvoiceTotalValue(),
					invoice.Currency);

				decimal invoiceConversionRate = 0;
				ViewModel.Current.TryParseDecimal(editTextConversionRate.Text, out invoiceConversionRate);

                string defaultExchangeRateAsString = await ViewModel.Current.GetDefaultRate(
					ViewModel.Current.GetCurrencyFromCurrencySymbol(invoice.Currency),
					ViewModel.Current.User.GetLocalCurrency(),
					GetPickDateAsDateTime());

				ViewModel.Current.TryParseDecimal(defaultExchangeRateAsString, out decimal defaultExchangeRate);

				// Keeps the default rate for the invoice date so that later edits can be compared
				// with it, as CompareExchangeRateToDefault does here.
				initialExchangeRate = defaultExchangeRate;

                CompareExchangeRateToDefault(defaultExchangeRate, invoiceConversionRate);

				invoiceValueInUserLocalCurrency = ViewModelHelpers.TryProcessDecimalToString(ViewModel.Current, (invoice.ValueInLocalCurrency ?? 0), ViewModel.Current.User.GetLocalCurrency());
			}
			else
			{
				// Reached when the currency matches the local one or no local value is stored; the
				// flag marks that the conversion rate still has to be computed.
				shouldComputeConversionRate = true;
			}

			perDiemExpenses = invoice.GetPerDiemExpenses();

			HandleLegalArchiving(invoice);

			isShownPaymentInstrument = ViewModel.ShouldShowPaymentInstrument(GetHiddenFieldsForAllCatgoriesList(), context.SelectedCountry, context.SelectedCategory,
							ViewModel.Current);
			return invoice;
		}

		/// <summary>
		/// Returns the local path when the invoice is new, a new photo was added outside the
		/// payment OCR context, or the stored file is a pdf. Otherwise it asks the view model for
		/// the path by invoice id.
		/// </summary>
		public async Task<string> GetTempPath(Invoice invoice)
		{
			string imagePathFromApi = null;

			var newPhotoToUpload = addedNewPhoto && !paymentOcrContext;
			var canUsePreviousImage = !string.IsNullOrEmpty(invoice.FileType) && invoice.FileType.Equals("pdf");
			bool isConnectedAndNoModifiedImage = context.IsNewItem || newPhotoToUpload || canUsePreviousImage;

			// tempPicture means a newly added pdf with a temp path, and pdfPicture means an
			// existing pdf with no new photo. For example, addedPhotoFileType "pdf" with
			// tempImagePath set yields tempImagePath. A new jpg instead yields
			// GetInvoiceTempPicture()?.Path, which may be null.
			var tempPicture = addedNewPhoto && !addedPhotoFileType.Equals("jpg") && !string.IsNullOrEmpty(tempImagePath) && addedPhotoFileType.Equals("pdf");
			var pdfPicture = !string.IsNullOrEmpty(invoice.FileType) && invoice.FileType.Equals("pdf") && !addedNewPhoto;

			var path = (tempPicture || pdfPicture) ? tempImagePath : GetInvoiceTempPicture()?.Path;

			imagePathFromApi = isConnectedAndNoModifiedImage
							? path
							: await ViewModel.Current.GetImagePath(invoice.Id);

			return imagePathFromApi;
		}
	}
}
