using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Hardware;
using Android.Media;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Helpers;
using Bratera.Mobile;
using Android;
using Xamarin.Essentials;
using NoteDeFraisPortable;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Mobile;
using NoteDeFraisPortable.Mobile.Utils;
using NoteDeFraisPortable.Storage;
using Xamarin.Forms;
using XamlForms.Models;
using com.quadeVo.Image;
using com.quadevo.bratera;
using Microsoft.AppCenter.Analytics;
using Android.Webkit;
using Java.Lang;
using Exception = System.Exception;
using String = System.String;
using File = Java.IO.File;
using Uri = Android.Net.Uri;
using Color = Android.Graphics.Color;
using View = Android.Views.View;
using Sentry;
using com.quadeVo.FormulaireAjout;

namespace com.quadeVo
{
	public partial class AddInvoiceActivity : NewItemApplicationPage, View.IOnClickListener
	{
		private void SetTagViewVisibilty(Invoice invoice)
		{

			viewShowTag.Visibility = invoice.ExtendedInvoice != null && invoice.ExtendedInvoice.HasTags ? ViewStates.Visible : ViewStates.Gone;
		}

		private void UpdateOcrFields(bool isReadOnly)
		{
			viewTva.EnableOrDisableOcrField(isReadOnly);
			viewCity.EnableOrDisableOcrField(isReadOnly);
			viewLodging.EnableOrDisableOcrField(isReadOnly);
			viewZipCode.EnableOrDisableOcrField(isReadOnly);
			categoryLayout.EnableOrDisableOcrField(isReadOnly);
			viewMerchantVatNumber.EnableOrDisableOcrField(isReadOnly);
		}

		/// <summary>
		/// Displays OCR indicator for payment method spinner if it is active
		/// </summary>
		private void ShowOrHidePaymentOcrIndicator(bool isActive)
		{
			if (isActive)
			{
				readOnlyIndicator.SetBackgroundColor(Color.SkyBlue);
				ShowHideViewIndicator(readOnlyIndicator, !readOnlyIndicator.isCollapsed, true);
				readOnlyIndicator.TitleText = ViewModel.Current.Localization.GetLocalizedString("invoice.scanInProgress.title");
				readOnlyIndicator.DetailsText = ViewModel.Current.Localization.GetLocalizedString("invoice.scanInProgress.message");
			}
			else
			{
				readOnlyIndicator.SetBackgroundColor(Color.White);
				ShowHideViewIndicator(readOnlyIndicator, false, false);
			}
		}

		private async Task<ABindableWithSyncStateAndReadOnly> FillOrUpdateFormWithOcrFields(Invoice invoice)
		{
			return await UpdateInvoiceModel(invoice);
		}

#if false // repeat: the fuller GetItemAndFillForm(Invoice) is in AddInvoiceActivity.FillForm.cs
		private EventHandler<AdapterView.ItemClickEventArgs> ratesIndicatorItemClick;
		private ITextBoxTextClicked categoryTextClicked, merchantTextClicked, vatMerchantNumberTextClicked;
		private EventHandler convertedValueLostFocus, amountConvLostFocus;

		private async Task<ABindableWithSyncStateAndReadOnly> GetItemAndFillForm(Invoice invoice)
		{
			try
			{
				if (!ViewModel.Current.LoadLocalSettings(invoice))
					ViewModel.Current.DisplayTimeoutDialog();

				// From this point the screen is in edit mode, and lastPhotoPath is cleared so no
				// previous capture is reused.
				editMode = true;
				lastPhotoPath = "";

				// This is kept so a later load by id can fall back to it when the invoice is not
				// found.
				creditInvoice = ViewModel.Current.TransformInvoiceFromSelectedProject(invoice.Project_Id);

				FillingSpinner(invoice, false);

				ShowHideViewIndicator(amountIndicator, invoice.AmountWarningIndicators != null && invoice.AmountWarningIndicators.Any(),
										invoice.AmountWarningIndicators != null && invoice.AmountWarningIndicators.Any(warning => warning.DoesNotBlockValidation.HasValue && warning.DoesNotBlockValidation == false), ViewModel.Current.GetAmountLabelText());

				SetTagViewVisibilty(invoice);

				if (invoice.RatesIndicators != null && invoice.RatesIndicators.Any())
				{
					ShowHideRatesResults(invoice.RatesIndicators);
				}
				// This handler captures this invoice and reopens the rates results with the second
				// flag set. It replaces the one of the previous fill, and is attached whether or not
				// indicators exist at load time.
				ratesIndicator.ItemClick -= ratesIndicatorItemClick;
				ratesIndicatorItemClick = (indicatorSender, args) =>
				{
					ShowHideRatesResults(invoice.RatesIndicators, true);
				};
				ratesIndicator.ItemClick += ratesIndicatorItemClick;

				ShowStartAndEndDate();

				if (ViewModel.Current.ShouldDisplayIsReceiptField())
				{
					// The OCR feature "IsReceipt" takes precedence over "IsReceipt_FromUI".
					// Convert.ToBoolean throws FormatException on any text other than "True" or
					// "False", in any letter case, and that is caught by the catch below, which
					// shows the loading-error toast.
					if (invoice.GetImageFeatures().TryGetValue("IsReceipt", out string isReceiptStringValue) || invoice.GetImageFeatures().TryGetValue("IsReceipt_FromUI", out isReceiptStringValue))
					{
						UIContext.SpinnerIsReceipt.SetItemAndNotify(IsReceipt.Options.FirstOrDefault(x => x.value == Convert.ToBoolean(isReceiptStringValue)));
						SelectedIsReceipt = UIContext.SpinnerIsReceipt.SelectedItem;
					}

					UpdateOcrFields(!invoice.CanUpdateCriticalField);

					CheckInvoiceImageScanStatus(false);
				}

				if (invoice.ExtendedInvoice?.IsPerDiem ?? false)
					SelectedCategory = ViewModel.Current.Categories.FirstOrDefault(c => c.IsPerDiem());
				else
				{
					UIContext.SpinnerCategory.SetItemAndNotify(ListActiveCategories.FirstOrDefault(c => c.Id == invoice.Category_Id));
					SelectedCategory = UIContext.SpinnerCategory.SelectedItem;
				}

				labelToReimburse.Text = ViewModel.Current.Localization.GetLocalizedString("invoice.form.toReimburse");

				ShowOrHideReimbursementRates(invoice);

				DisplayPhotoIfNecessary(invoice, true);

				if (!ViewModelHelpers.ManageVisibilityOnViewBrateraMobile(viewCheckedAmount, ViewModel.Current.UserManageVisibility("CheckedAmount")))
				{
					if (invoice.IsCheckedAmount && (ViewModel.Current.CompanySettings.VATVerification != false))
						CheckLine();
					else
						UnCheckLine();
				}

				// Any one of these conditions selects "to reimburse". A mission or mission order
				// on the extended invoice forces it on, even when the invoice flag is false.
				if (invoice.ToReimburse || ViewModel.Current.CompanySettings.ExpenseReportedByDefault == false || invoice.ExtendedInvoice?.MissionOrder_Id != null || invoice.ExtendedInvoice?.Mission_Id != null)
				{
					toReimburseYes.Checked = true;
					UpdateToReimburseBackgroundColor(ReimbursementStatus.ReimbursementAccepted);

					// The colour first shows accepted, then it is replaced by the expense report's
					// own status when the report is known.
					if (invoice.ExpenseReport is not null)
					{
						if (!invoice.ExpenseReport.IsUnknown())
							UpdateToReimburseBackgroundColor(invoice.ExpenseReport.Status);
					}
				}
				else
				{
					toReimburseNo.Checked = true;
					UpdateToReimburseBackgroundColor(ReimbursementStatus.PendingApproval);
				}

				viewToReimburseOption.Visibility = ViewStates.Visible;

				bool isReadOnly = invoice.IsReadOnly;
				HandleLegality();

				HandleCurrencyHelpMessage(invoice);

				if (ViewModel.Current.CompanySettings.BrateraConformity == false)
					CheckInvoiceImageScanStatus(invoice, false);

				toReimburseMissionSwitch.Checked = invoice.IsReadOnly;
				if (spinnerIsToReimburse.Visibility == ViewStates.Visible && toReimburseYes.Checked)
					toReimburseMissionSwitch.Visibility = ViewStates.Visible;
				else
					toReimburseMissionSwitch.Visibility = ViewStates.Gone;

				isCreditMissionSwitch.Checked = invoice.IsReadOnly;

				UIContext.UpdateFieldsForCategory(context.SelectedCategory);
				HandleLegalArchiving(invoice);
				UpdateCurrencyViewFromExchangeRateCountry();

				// A read-only invoice, or company settings that forbid editing, lock the rate
				// field. The stored rate is shown with two decimals, so 1.2345 displays as "1.23"
				// in the user's locale.
				if (isReadOnly || ViewModel.Current.CompanySettings.ExchangeRateEdition == ExchangeRateEdition.NotEditable)
				{
					EditTextConvertedValue.Focusable = false;
					EditTextConvertedValue.Clickable = true;
					EditTextConvertedValue.LongClickable = false;

					if (invoice.ExtendedInvoice?.Rate.HasValue ?? false)
						UIContext.EditTextConvertedValue.SetTextWithNotification(ViewModelHelpers.GetLocalizedDecimalToString(invoice.ExtendedInvoice.Rate.Value, "F2", ViewModel.Current));
				}

				if (invoice.ExtendedInvoice?.Rate.HasValue ?? false)
				{
					// For example, an amount of 12.50 at a rate of 1.1 shows 13.750. A missing
					// amount or rate counts as 0.
					var amountInLocalCurrency = (invoice?.Amount ?? 0) * (invoice?.ExtendedInvoice?.Rate ?? 0);
					txtAmountChangedValue.Text = amountInLocalCurrency.ToString();
				}

				UIContext.EditTextCategory.TextClicked -= categoryTextClicked;
				categoryTextClicked = () =>
				{
					var intent = new Intent(this, typeof(CategorySelectorActivity));
					var date = context.SelectedDates.FirstOrDefault() ?? DateTime.Now;

					intent.PutExtra("DateInvoice", context.SelectedDates.FirstOrDefault()?.ToLocalizedShortDateString() ?? DateTime.Now.ToLocalizedShortDateString());
					intent.PutExtra("ProjectId", ViewModel.GetProjectIdStr(context.SelectedProject));
					intent.PutExtra("SelectedCustomFieldValues", context.GetSelectedCustomFieldValues()?.ToSerializedString());
					intent.PutExtra("IsPerDiem", context.SelectedCategory?.IsPerDiem() == true);

					StartActivityForResult(intent, pickCategoryResultCode);
				};
				UIContext.EditTextCategory.TextClicked += categoryTextClicked;
			}
			catch (System.Exception e)
			{
				Log.Error(Constants.LogCategory.LOADING_ERROR, e.ToString());
				Toast.MakeText(this, ViewModel.Current.Localization.GetLocalizedString("common.loadingError"), ToastLength.Long).Show();
			}

			// This code runs after the try/catch, so the title, picture focus and field locking
			// still apply when loading threw.
			toolbar.Title = ViewModel.Current.Localization.GetLocalizedString("invoice.modification.title");

			toolbar.Subtitle = item.Title;
			AboutToWaitAndRetryDialog("SUCCESS_ON_USER_SELECTED_INVOICE", null);


			// A local item, when conformity is not required, focuses and displays the picture
			// whose extension matches the invoice's picture format. Otherwise only focus is set,
			// matching the stored format name.
			if (!invoice.IsReadOnly)
				if (item.IsLocal && ViewModel.Current.CompanySettings.BrateraConformity != true)
				{
					foreach (var pictureView in GetPictureListByPageIndex(item.ImageIndex))
					{
						if (pictureView.PictureFormat == GetImageExtensionFromFormat(invoice.GetPictureFormat()))
						{
							SetPictureAsFocus(pictureView, true);
							DisplayPhoto(pictureView);
							break;
						}
					}
				}
				else
				{
					// An empty or null format is treated as "Jpeg".
					var pictureFormat = string.IsNullOrEmpty(invoice.PictureFormat) ? "Jpeg" : invoice.PictureFormat;
					foreach (var pictureView in GetPictureListByPageIndex(item.ImageIndex))
					{
						if (pictureView.PictureFormat == pictureFormat)
						{
							SetPictureAsFocus(pictureView, true);
							break;
						}
					}
				}

			var validatorConfiguration = ViewModel.Current.CompanySettings.VatInputValidatorConfiguration;

			ViewHelpers.SetEditTextInputType(imgValueExcludingTaxes, validatorConfiguration?.AmountInputType ??
					ViewHelpers.DecimalInputType);
			ViewHelpers.SetEditTextInputType(editValueAllTaxes, validatorConfiguration?.AmountInputType ??
					ViewHelpers.DecimalInputType);
			ViewHelpers.SetEditTextInputType(editValueVatTaxes, validatorConfiguration?.AmountInputType ??
					ViewHelpers.DecimalInputType);

			if (selectedVatInputValidatorConfiguration != null)
			{
				ViewHelpers.OnEditTextAmountTextChanged(imgValueExcludingTaxes);
				ViewHelpers.OnEditTextAmountTextChanged(editValueAllTaxes);
				ViewHelpers.OnEditTextAmountTextChanged(editValueVatTaxes);
			}

			if (ViewModel.Current.CompanySettings.RestrictCurrencyEnabled.HasValue && ViewModel.Current.CompanySettings.RestrictCurrencyEnabled.Value
				&& ViewModel.Current.CompanySettings.Currencies != null && ViewModel.Current.CompanySettings.Currencies.Any())
			{
				// Currencies is a ';'-separated list of symbols, for example "EUR;USD". Only
				// currencies whose Symbol matches an entry exactly remain in the spinner.
				var strCurrencies = ViewModel.Current.CompanySettings.Currencies.Split(';');
				var eligibleCurrency = from c in ViewModel.Current.InvoiceCurrencies
									   where strCurrencies.Any(s => c.Symbol == s)
									   select c;
				UIContext.SpinnerCurrency.RefreshData(eligibleCurrency.ToList());

				// Falls back to the first eligible currency when the item's currency is not
				// allowed. It is null when none match.
				SelectedCurrency = eligibleCurrency.FirstOrDefault(c => c.Id == item.Currency_Id) ?? eligibleCurrency.FirstOrDefault();
			}
			else
			{
				UIContext.SpinnerCurrency.RefreshData(ViewModel.Current.InvoiceCurrencies);
			}

			// In both branches, the selected currency ends up as whatever the spinner now holds.
			SelectedCurrency = UIContext.SpinnerCurrency.SelectedItem;

			UIContext.EditTextMerchant.TextClicked -= merchantTextClicked;
			merchantTextClicked = () =>
			{
				var intent = new Intent(this, typeof(TextSelectorActivity));
				var serializedValue = item.GetNormalizedStringValue(NormalizerFieldType.Merchant, false);

				if (serializedValue != null)
					intent.PutExtra("NormalizedResultValue", serializedValue);

				StartActivityForResult(intent, 1337);
			};
			UIContext.EditTextMerchant.TextClicked += merchantTextClicked;

			UIContext.EditTextVatMerchantNumber.TextClicked -= vatMerchantNumberTextClicked;
			vatMerchantNumberTextClicked = () =>
			{
				var intent = new Intent(this, typeof(TextSelectorActivity));

				var serializedValue = item.GetNormalizedStringValue(NormalizerFieldType.VatNumber, false);

				if (serializedValue != null)
					intent.PutExtra("NormalizedResultValue", serializedValue);

				StartActivityForResult(intent, 1337);
			};
			UIContext.EditTextVatMerchantNumber.TextClicked += vatMerchantNumberTextClicked;

			UIContext.EditTextCategory.Lockable = isReadOnly;
			
			UIContext.EditTextProject.Lockable = isReadOnly;
			if (ViewModel.Current.CompanySettings.ProjectsDataSource == ProjectDataSource.Sync)
			{
				if (ViewModel.Current.User is UserPAS)
					UIContext.EditTextProject.Lockable = ListTypeUserReadOnly
																.Intersect(((UserPAS)ViewModel.Current.User).AccessType)
																.Any();
				else
					UIContext.EditTextProject.Lockable = true;
			}
			UIContext.SpinnerCurrency.IsEnabled = !isReadOnly;
			// Preview of the photo is enabled only for read-only items. The image is awaited,
			// possibly through a download, only in that case, because && short-circuits.
			imageViewInvoice.Enabled = isReadOnly && await ViewModel.Current.GetOrDownloadImage(item) != null;

			radioGroupToReimburse.Enabled = !isReadOnly;

			EditTextMerchant.Clickable = !isReadOnly;
			EditTextVatMerchantNumber.Clickable = !isReadOnly;
			radioGroupIsCredit.Enabled = !isReadOnly;
			EditTextReimbursementRate.Enabled = !isReadOnly;
			EditTextNumberTravelers.Enabled = !isReadOnly;
			EditTextReinvoice.Enabled = !isReadOnly;
			spinnerRate.Enabled = !isReadOnly;
			spinnerMission.Enabled = !isReadOnly;
			EditTextMerchant.Lockable = isReadOnly;
			EditTextMerchant.FocusLostListener = new MyInputFocusEvent(this);
			EditTextVatMerchantNumber.Lockable = isReadOnly;
			EditTextVatMerchantNumber.FocusLostListener = new MyInputFocusEvent(this);
			EditTextReimbursementRate.Lockable = isReadOnly;
			EditTextReimbursementRate.FocusLostListener = new MyInputFocusEvent(this);
			EditTextNumberTravelers.Lockable = isReadOnly;
			EditTextNumberTravelers.FocusLostListener = new MyInputFocusEvent(this);
			EditTextReinvoice.Lockable = isReadOnly;
			EditTextReinvoice.FocusLostListener = new MyInputFocusEvent(this);
			textAddAComment.Lockable = isReadOnly;
			textAddAComment.FocusLostListener = new MyInputFocusEvent(this);
			spinnerMission.Focusable = !isReadOnly;
			spinnerMission.FocusableInTouchMode = !isReadOnly;
			spinnerMission.Clickable = !isReadOnly;
			spinnerMission.Enabled = !isReadOnly;
			imgViewRadioToReimburseYesImage.Visibility = isReadOnly ? ViewStates.Visible : ViewStates.Gone;
			radioGroupToReimburse.LayoutParameters = new TableLayout.LayoutParams(isReadOnly ? ViewGroup.LayoutParams.WrapContent : ViewGroup.LayoutParams.MatchParent, TableLayout.LayoutParams.WrapContent);
			imageViewInvoice.Previewable = isReadOnly;
			toReimburseMissionSwitch.Clickable = false;
			isCreditMissionSwitch.Clickable = false;
			EditTextReinvoice.RequestFocus();
			textAddAComment.ClearFocus();

			CheckInvoiceImageScanStatus(item, true);
			txtEditAllTaxEmptyError.Visibility = ViewStates.Gone;
			txtEditVatTaxEmptyError.Visibility = ViewStates.Gone;
			
			if (ViewModel.Current.CompanySettings.DisplayInvoiceVATNumber == false)
			{
				viewInvoiceVATNumbe.Visibility = ViewStates.Gone;
			}
			else
				viewInvoiceVATNumbe.Visibility = ViewStates.Visible;

			// When the rate is not editable, the rate and amount fields are locked. Otherwise,
			// leaving any of them recomputes the converted amount. With admin warnings, leaving
			// the rate field goes through the apply button instead, so that path runs.
			if (ViewModel.Current.CompanySettings.ExchangeRateEdition == ExchangeRateEdition.NotEditable)
			{
				EditTextConvertedValue.Lockable = true;
				EditTextAmountConvQuantity.Lockable = true;
				EditTextAmountConvDecimals.Lockable = true;
			}
			else
			{
				EditTextConvertedValue.LostFocus -= convertedValueLostFocus;
				convertedValueLostFocus = (_, __) =>
				{
					if (ViewModel.Current.CompanySettings.ExchangeRateEdition == ExchangeRateEdition.EditableWithWarningFromAdmin)
						exchangeRateApplyButton.CallOnClick();
					else
						UpdateConvertedAmount();
				};
				EditTextConvertedValue.LostFocus += convertedValueLostFocus;
				EditTextAmountConvQuantity.LostFocus -= amountConvLostFocus;
				EditTextAmountConvDecimals.LostFocus -= amountConvLostFocus;
				amountConvLostFocus = (_, __) => UpdateConvertedAmount();
				EditTextAmountConvQuantity.LostFocus += amountConvLostFocus;
				EditTextAmountConvDecimals.LostFocus += amountConvLostFocus;
			}

			return invoice;
		}
#endif

		private void ShowOrHideReimbursementRates(Invoice invoice)
		{
			if (ViewModelHelpers.ShouldShowReimbursementRates(ViewModel.Current, context.SelectedCategory?.ReimbursementRatesStr, IsToReimburse()))
			{
				var reimbursementRates = CategoriesHelper.GetReimbursementRatesList(context.SelectedCategory.ReimbursementRatesStr);

				if (!reimbursementRates.IsNullOrEmpty())
				{
					var reimbursementRateUiModels = reimbursementRates.Select(r => new DecimalRateUIModel(r)).ToList();
					ShowOrHideReimbursementRate(true);

					// The adapter is created only once, as setting a new one fires the selection
					// again. Later calls give it this category's rates and keep the read-only flag
					// from the first call.
					if (spinnerRate.Adapter == null)
						spinnerRate.Adapter = new CustomAdapterSpinner<DecimalRateUIModel>(this, reimbursementRateUiModels, invoice.IsReadOnly);
					else
					{
						((CustomAdapterSpinner<DecimalRateUIModel>)spinnerRate.Adapter).Items = reimbursementRateUiModels;
						((CustomAdapterSpinner<DecimalRateUIModel>)spinnerRate.Adapter).NotifyDataSetChanged();
					}

					var selectedReimbursementRate = ViewModel.Current.GetSelectedReimbursementRate(context.SelectedCategory, reimbursementRates, invoice?.ReimbursementRate);

					// FindIndex returns -1 when the selected rate is not in the list. The spinner
					// then keeps its current selection.
					int index = reimbursementRateUiModels.FindIndex(r => r.Rate.Equals(selectedReimbursementRate));

					if (index >= 0)
						spinnerRate.SetSelection(index);
				}
				else
				{
					ShowOrHideReimbursementRate(false);
				}
			}
			else
				ShowOrHideReimbursementRate(false);
		}

		private void ShowOrHideReimbursementRate(bool visibility)
		{
			if (visibility)
			{
				spinnerRate.Visibility = ViewStates.Visible;
				rateLayout.Visibility = ViewStates.Visible;
				layoutValueToReimburse.Visibility = ViewStates.Visible;
			}
			else
			{
				spinnerRate.Visibility = ViewStates.Gone;
				rateLayout.Visibility = ViewStates.Gone;
				layoutValueToReimburse.Visibility = ViewStates.Gone;
				viewConvertedValueToReimburse.Visibility = ViewStates.Gone;
			}
		}

		/// <summary>
		/// Returns 0, the first mission, when the invoice's mission is absent from the list or the
		/// invoice has none. The list must not be empty for that index to be valid.
		/// </summary>
		private static int GetMissionIndexOrDefault(IList<ExtendedMission> missions, Invoice invoice)
		{
			var mission = missions.FirstOrDefault(m => m.Id == invoice.Mission_Id);

			if (mission != null)
				return missions.IndexOf(mission);

			return 0;
		}

		private void FillingSpinner(Invoice invoice, bool isNewItem)
		{
			bool shouldDisplayDailyLunchHandlerByDefault = ViewModel.Current.ShouldDisplayDefaultvalueByOCR();

			// A missing invoice date becomes today only when the OCR default setting is on.
			// Otherwise the date stays null and the picker shows an empty text.
			context.SelectedDates = new DateTime?[] { !invoice.GetDateInvoice().HasValue && shouldDisplayDailyLunchHandlerByDefault ? DateTime.Now : invoice.GetDateInvoice() };
			if (context.SelectedDates.SingleOrDefault() != null)
				pickDate.Text = context.SelectedDates.SingleOrDefault().Value.ToLocalizedShortDateString();
			else
				pickDate.Text = string.Empty;

			var paymentInstruments = ViewModel.Current.GetAssignablePaymentInstruments(invoice);
			AndroidSpinnerPaymentInstrument = new AndroidSpinner<PaymentInstrument>(paymentInstruments, spinnerPaymentInstrument, false, this);

			if (SettingsHelpers.HasManualConsumptionAdvance(ViewModel.Current.CompanySettings))
			{
				AndroidSpinnerPaymentInstrument.OnItemSelectedOrTouchedListener(paymentInstruments, null, ViewModel.Current.Localization.GetLocalizedString("invoice.form.paymentInstrument"));
			}

			context.SelectedProject = ViewModel.Current.GetSelectedProject(ViewModel.SelectedProjectFromXamlForms, invoice?.Project_Id,
																			context.SelectedProject, invoice?.ExtendedInvoice?.IsMileage, invoice?.ExtendedInvoice?.IsPerDiem, invoice?.IsReadOnly, null, context.SelectedDates);

            CustomFieldHelpers.RefreshCategorySpinner(invoice, context);

			// Il faut au préalable que les catégories/projets soit chargés depuis la bdd (les items sont disponibles dans les spinners respectifs)
			ShowOrHideReimbursementRates(invoice);

			// Add invoice listeners for RecomputeView call
			context.UIContext.SpinnerCategory.ItemChanged -= RecomputeView;
			context.UIContext.SpinnerCategory.ItemChanged += RecomputeView;
			context.UIContext.SpinnerIsReceipt.ItemChanged -= RecomputeView;
			context.UIContext.SpinnerIsReceipt.ItemChanged += RecomputeView;

			if (AndroidSpinnerMission == null)
			{
				AndroidSpinnerMission = new AndroidSpinner<Mission>(invoice.IsReadOnly ? new List<Mission>(ViewModel.Current.ExtendedMissions) : new List<Mission>(EditableMissions), spinnerMission, invoice.IsReadOnly, this);
			}
			else
			{
				AndroidSpinnerMission.RefreshData(invoice.IsReadOnly ? new List<Mission>(ViewModel.Current.ExtendedMissions) : new List<Mission>(EditableMissions));
			}


			if (invoice.IsReadOnly)
			{
				Log.Info("##### Invoice Id", invoice.Id.ToString());
				spinnerMission.SetSelection(GetMissionIndexOrDefault(ViewModel.Current.ExtendedMissions, invoice));
			}
			else
				spinnerMission.SetSelection(GetMissionIndexOrDefault(ViewModel.Current.GetEditableMissions(), invoice));

			if (!invoice.PaymentInstrument_Id.IsNullOrEmpty())
				spinnerPaymentInstrument.SetSelection(GetSpinnerItemPosition("payment", invoice));
			else			
				spinnerPaymentInstrument.SetSelection(GetSpinnerDefaultItemPosition("payment", invoice?.ToReimburse));
			// This applies only to new items. It preselects the advance payment instrument with
			// the largest remaining balance, overriding the default chosen just above. A null
			// balance sorts last in descending order.
			if (isNewItem == true && (paymentInstruments != null && paymentInstruments.Any()) && SettingsHelpers.HasManualConsumptionAdvance(ViewModel.Current.CompanySettings))
			{
				var advancesPaymentInstruments = paymentInstruments.Where(pi => pi.GetIsAdvancePayment());
				if (!advancesPaymentInstruments.IsNullOrEmpty())
				{
					PaymentInstrument firstAvailablePaymentInstrument = advancesPaymentInstruments
						.OrderByDescending(advance => advance?.RemainingBalance).First();

					spinnerPaymentInstrument.SetSelection(spinnerPaymentInstrument.GetSpinnerItemPositionForSpinnerWithObj<PaymentInstrument>(firstAvailablePaymentInstrument.Id));
				}
			}

			// Per-diem invoices pick the first per-diem category from all categories rather than
			// from the active list. A missing Category_Id clears the selection.
			if (invoice.Category_Id.HasValue)
			{
				if (invoice.ExtendedInvoice?.IsPerDiem ?? false)
					context.SelectedCategory = ViewModel.Current.Categories.FirstOrDefault(c => c.IsPerDiem());
				else
				{
					context.UIContext.SpinnerCategory.SetItemAndNotify(context.ListActiveCategories.FirstOrDefault(c => c.Id == invoice.Category_Id));

					context.SelectedCategory = context.UIContext.SpinnerCategory.SelectedItem;
				}
			}
			else
				context.SelectedCategory = null;

			if (ViewModel.Current.ShouldDisplayIsReceiptField())
			{
				isReceiptLayout.Visibility = ViewStates.Visible;

				var features = invoice.GetImageFeatures();

				context.UIContext.SpinnerIsReceipt.RefreshData(IsReceipt.Options);

				// This uses the same precedence as the form load: the OCR value first, then the UI
				// value.
				if (features.TryGetValue("IsReceipt", out string isReceiptStringValue) || features.TryGetValue("IsReceipt_FromUI", out isReceiptStringValue))
				{
					var isReceiptObject = IsReceipt.Options.FirstOrDefault(x => x.value == Convert.ToBoolean(isReceiptStringValue));

					context.UIContext.SpinnerIsReceipt.SetItemAndNotify(isReceiptObject);
					context.SelectedIsReceipt = context.UIContext.SpinnerIsReceipt.SelectedItem;
				}
			}
			else
				isReceiptLayout.Visibility = ViewStates.Gone;

			// The current project is handed over through ViewModel before the selector opens. The
			// result comes back under request code 7.
			context.UIContext.EditTextProject.TextClicked -= projectTextClicked;
			projectTextClicked = () =>
			{
				var intent = new Intent(this, typeof(ProjectSelectorActivity));
				var date = context.SelectedDates.FirstOrDefault() ?? DateTime.Now;

				ViewModel.SelectedProjectFromXamlForms = context.SelectedProject;
				intent.PutExtra("DateInvoice", date.ToLocalizedShortDateString());
				intent.PutExtra("CategoryId", ViewModel.GetCategoryIdStr(context.SelectedCategory));
				intent.PutExtra("SelectedCustomFieldValues", context.GetSelectedCustomFieldValues()?.ToSerializedString(escapeNonASCII: false));

				StartActivityForResult(intent, (int)RequestCode.PickProject);
			};
			context.UIContext.EditTextProject.TextClicked += projectTextClicked;

			radioGroupToReimburse.CheckedChange -= RecomputeView;
			radioGroupToReimburse.CheckedChange += RecomputeView;

			context.SuitableCustomFields = ViewModel.Current.GetSuitableCustomFields(context.SelectedCategory, CustomFieldUseTypeEnum.InvoiceProjectCategory);
		}

		private async Task SetImage(Invoice invoice)
		{
			using (Bitmap bitmap = await GetBitmapFromInvoiceId(invoice.Id))
				SetBitmapToLayout(bitmap);
		}

		public void SetBitmapToLayout(Bitmap bitmap)
		{
			if (bitmap.IsNullOrDisposed() == false)
			{
				// Invisible keeps the view's layout space while the photo container is resized.
				imageViewInvoice.Visibility = ViewStates.Invisible;

				// The photo container is capped at 35% of the screen height. For example, with a
				// height of 2000 px, h is 700. A 4000×3000 landscape image has a ratio of 1.333.
				// On a 1080 px wide screen, 1080/1.333 = 810 > 700, so the container is 700 high
				// and 933 wide. A 3000×4000 portrait image gives 700 high and 525 wide.
				var h = (int)((double)screenHeight * 0.35);
				if (bitmap.Width > bitmap.Height)
				{
					double widthHeightRatio = ((double)bitmap.Width) / ((double)bitmap.Height);
					// A landscape image is sized by width unless that would exceed h, in which
					// case it is sized by height.
					if ((double)Resources.DisplayMetrics.WidthPixels / widthHeightRatio > (double)h)
					{
						relativeLayoutPhoto.LayoutParameters.Height = h;
						relativeLayoutPhoto.LayoutParameters.Width = (int)((double)h * widthHeightRatio);
					}
					else
					{
						relativeLayoutPhoto.LayoutParameters.Width = Resources.DisplayMetrics.WidthPixels;
						relativeLayoutPhoto.LayoutParameters.Height = (int)((double)Resources.DisplayMetrics.WidthPixels / widthHeightRatio);
					}
				}
				else
				{
					double ratio = ((double)bitmap.Height) / ((double)bitmap.Width);
					relativeLayoutPhoto.LayoutParameters.Height = h;
					relativeLayoutPhoto.LayoutParameters.Width = (int)((double)h / ratio);
				}

				relativeLayoutPhoto.SetImageBitmap(bitmap);
				relativeLayoutPhoto.Invalidate();
			}
		}

		private async Task<Bitmap> GetBitmapFromInvoiceId(Guid id)
		{
			// The image is read through a lock named after the invoice id. The method returns null
			// when no stream is available.
			using (var lockStream = await new LockFileReaderStream(ViewModel.Current.GetImage(id), id.ToString()).LoadStream())
			{
				if (lockStream.Stream != null)
					return ImageTools.GetBitmapFromStream(lockStream.Stream);
			}

			return null;
		}

		private async void CheckBeforeTakePicture(object sender, EventArgs eventArgs)
		{
			TakePicture(this);
		}

#if false // repeat: the fuller TryProcessForm is in AddInvoiceActivity.ProcessForm.cs
		protected override async Task<ValidationResult> TryProcessForm(bool editMode, bool shouldCheckDuplicatedInvoices, bool ignoreVATValidation = false, bool saveAndSubmitVehicule = false, bool ignoreCIFNIFValidation = false, bool missionOrderTripWarningAlertAccepted = false)
		{
			var invoiceState = item.State;
			var isInvoiceOfPendingCreditReimbursement = item.CreditReimbursementState == InvoiceCreditReimbursementState.CreditPending;
			var ensureSaveInNewVersion = item.EnsureSaveInNewVersion(ViewModel.Current.CompanySettings, false, SelectedFileType, SelectedFile, initialSelectedFile, false, isInvoiceOfPendingCreditReimbursement, null);
			var vatOrTaxesSelectedIsMandatory = (ViewModel.Current.IsBrateraConformedPoland() || ViewModel.Current.IsBrateraConformedNonacquired())
							&& ViewModel.Current.VatOrTaxesSelectedIsMandatory(context.SelectedCategory);

            var canGoToNextStep = ViewModelHelpers.FormIsValid((Invoice)item, ensureSaveInNewVersion, invoiceState);

            // If either VAT row is hidden, the missing VAT number is accepted, so validation does
            // not require a field the user cannot see.
            if (!IsCellVisible(viewVatLine) || !IsCellVisible(viewInvoiceVATNumbe))
				item.IsMissingVatNumberAccepted = true;

			// A currency outside the allowed list blocks the next step even when the form is
			// otherwise valid. The spinner is reset to that currency without notifying listeners.
			if (ViewModel.Current.CompanySettings.RestrictCurrencyEnabled == true
				&& !string.IsNullOrEmpty(ViewModel.Current.CompanySettings.Currencies))
			{
				var acceptedCurrencies = ViewModel.Current.CompanySettings.Currencies.Split(new string[] { ";" }, StringSplitOptions.None);

				if (!acceptedCurrencies.Contains(SelectedCurrency.Symbol))
				{
					UIContext.SpinnerCurrency.SetItemWithoutNotification(SelectedCurrency);
					canGoToNextStep = false;
				}
			}

			var validationResult = ViewModelHelpers.ValidateForm(
				item,
				shouldCheckDuplicatedInvoices,
				withSaveNewVersion: ensureSaveInNewVersion,
				defaultInvalidCurrency: HandleInvalidCurrency,
				vatOrTaxesSelectedIsMandatory: vatOrTaxesSelectedIsMandatory,
                disableReinvoiceValidation: true);

            // Saving steps run only when nothing requested vehicle submission and both checks
            // passed. In every case the caller receives validationResult, which can report valid
            // even though canGoToNextStep stopped the save.
            if (!saveAndSubmitVehicule && validationResult.IsValid && canGoToNextStep) 
			{
				if (iAmountTimer.Enabled)
					iAmountTimer.Stop();
				string alert;


				// The duplicate receives any missing decimal rates before the motive is set on the
				// item.
				var newVersion = item.Duplicate(ViewModel.Current.CompanySettings, SelectedFileType, SelectedFile, initialSelectedFile);
				var decimalRates = ViewModel.Current.GetRateFromInvoice(item);
				ViewModel.Current.StoreInvoiceWithMissingDecimalRates(newVersion, decimalRates);

				item.SetMotiveIfMandatoryMissing(ViewModel.Current.CompanySettings, SelectedMotive, MotiveCommentaryText);
				// A mileage error without the pending vehicle popup goes through the motive
				// prompt.
				if (validationResult.HasCurrentMileageError && !context.ShouldVehiculeValidationPopupDisplayed)
				{
					await AskAndProcessMotive(editMode, shouldCheckDuplicatedInvoices, ignoreVATValidation, saveAndSubmitVehicule, ignoreCIFNIFValidation, validationResult);
				}
				else
				{
					if (ViewModel.Current.ShouldVehiculeValidationBeActive())
					{
						alert = ViewModel.Current.CheckVehiculeTransportationPopup(SelectedCategory, ignoreVATValidation, false);
						if ((!String.IsNullOrEmpty(alert)) && context.ShouldVehiculeValidationPopupDisplayed && !saveAndSubmitVehicule)
						{
							ShowVehiculeValidationPopup(editMode, shouldCheckDuplicatedInvoices, ignoreVATValidation, false);
							// This returns invalid with an empty message so the caller stops while
							// the popup decides whether to continue.
							return new ValidationResult { IsValid = false, ErrorMessage = "" };
						}
						else
						{
							ViewCommandProcessLogic(editMode, shouldCheckDuplicatedInvoices, ignoreVATValidation, ignoreCIFNIFValidation);
						}
					}
					else
					{
						await AskAndProcessMotive(editMode, shouldCheckDuplicatedInvoices, ignoreVATValidation, saveAndSubmitVehicule, ignoreCIFNIFValidation, validationResult, missionOrderTripWarningAlertAccepted);
					}
				}
			}

			return validationResult;
		}
#endif

		private bool IsCellVisible(TableRow layoutValueToReimburse)
		{
			return layoutValueToReimburse.Visibility == ViewStates.Visible;
		}

		private bool isSelectedAdvancePaymentInstrument()
		{
			var selectedPaymentInstrument = GetSelectedPaymentInstrument(item as Invoice, false);
			return selectedPaymentInstrument != null && selectedPaymentInstrument.GetIsAdvancePayment();
		}

		public bool IsToReimburse()
		{
			// A visible radio group decides. When it is hidden, the default comes from the
			// selected payment instrument.
			if (viewToRiemburse.Visibility == ViewStates.Visible)
				return radioGroupToReimburse.CheckedRadioButtonId == toReimburseYes.Id;

			return ViewModel.Current.DefaultIsToReimburse(GetSelectedPaymentInstrument(item as Invoice, false));
		}

		public bool IsCredit()
		{
			return radioGroupIsCredit.CheckedRadioButtonId == isCreditYes.Id;
		}

		private DateTime GetPickDateAsDateTime()
		{
			var pickedDate = ViewModelHelpers.TryFromLocalizedShortDateString(pickDate.Text);

			// Text that cannot be parsed as a localized short date falls back to now.
			return pickedDate ?? DateTime.Now;
		}

        protected override async Task<ABindableWithSyncStateAndReadOnly> GetItemAndFillForm(Guid id)
		{
			// When the id is not found locally, the credit invoice from the last load is used.
			Invoice invoice = ViewModel.Current.GetInvoice(id) ?? creditInvoice;
			return await GetItemAndFillForm(invoice);
		}

		private NoteDeFraisPortable.Helpers.ExchangeRateComparisonResult CompareExchangeRateToDefault(decimal defaultRate, decimal invoiceConversionRateDecimal)
		{
			// Rates are compared only for a foreign currency with both the initial and entered
			// rates positive. Otherwise the result is Both, and isExchangeRateDifferentFromDefault
			// is left unchanged.
			if (!SelectedCurrency.Symbol.Equals(ViewModel.Current.User.GetLocalCurrency(), StringComparison.InvariantCultureIgnoreCase)
				&& initialExchangeRate != null && initialExchangeRate > 0 && invoiceConversionRateDecimal > 0)
			{
				var result = InvoicesHelpersExtenstions.CompareExchangeRateToDefault(defaultRate, initialExchangeRate, invoiceConversionRateDecimal);
				isExchangeRateDifferentFromDefault = result != NoteDeFraisPortable.Helpers.ExchangeRateComparisonResult.Both;
				return result;
			}
			return ExchangeRateComparisonResult.Both;
		}
		private void HandleLegalArchiving(Invoice invoice)
		{
		    // Item1 decides whether the lock icon is shown, and Item2 decides whether it shows
		    // locked or unlocked. The same Item2 is passed to the signature page.
		    Tuple<bool, bool> lockDisplayResult = ViewModel.Current.HandleInvoiceLegalArchivingLockDisplay(invoice);
			if(lockDisplayResult.Item1)
			{
				imageViewPhotoSignature.Visibility = ViewStates.Visible;
				if (lockDisplayResult.Item2)
				{
					imageViewPhotoSignature.SetImageDrawable(AndroidX.Core.Content.ContextCompat.GetDrawable(this, Resource.Drawable.lock_image_locked));
					imageViewPhotoSignature.ContentDescription = ViewModel.Current.Localization.GetLocalizedString("accessibility.invoice.isLegallyArchivedActive");
				}
				else
                {
					imageViewPhotoSignature.SetImageDrawable(AndroidX.Core.Content.ContextCompat.GetDrawable(this, Resource.Drawable.lock_image_unlocked));
					imageViewPhotoSignature.ContentDescription = ViewModel.Current.Localization.GetLocalizedString("accessibility.invoice.isLegallyArchivedNotActive");
				}

				imageViewPhotoSignature.Click -= photoSignatureClick;
				photoSignatureClick = (a, b) =>
				{
					ViewModel.NavigationService.NavigateToSignatureInfoPage(invoice.Id, invoice.SignatureInfoStr, lockDisplayResult.Item2, false, this);
				};
				imageViewPhotoSignature.Click += photoSignatureClick;
			}
			else
				imageViewPhotoSignature.Visibility = ViewStates.Gone;
		}
	}
}
