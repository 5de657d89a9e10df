/*
 * Finds the invoice form's Android views, wraps some of them in the shared UI context and hooks up
 * their event handlers, for the AddInvoiceActivity partial class. InitializeWidget runs the setup
 * in order: it creates the UI context and its layouts, builds the spinners and radio-group check
 * boxes, stores the remaining views in fields, and subscribes handlers. Changes to amounts,
 * conversion fields, spinners and the two check boxes all go to RecomputeView. The
 * reimbursable-total buttons switch the exception request on or off and then recompute the
 * per-diem value. The other methods open the coworker, transaction, per-diem, translation and
 * notification screens, passing state through ViewModel or intent extras.
 */
using System;
using System.Collections.Generic;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using com.quadevo.bratera.CustomWidget;
using com.quadevo.bratera.Helpers;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;
using com.quadevo.bratera.Activities.Forms;
using Bratera.Service.Common;
using Action = System.Action;
using Android.Content;
using Binding.Intercom.Android;
using NoteDeFraisPortable.Extensions;
using Android.Runtime;
using com.quadevo.bratera.Activities;
using System.Linq;
using com.quadevo.bratera;
using Bratera.Mobile;
using Android;
using Android.Content.PM;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using Bratera.Helpers;
using Android.App;
using com.quadeVo.FormulaireAjout;
using Bratera.Foundations.ExchangeRates;
using NoteDeFraisPortable.WebService;
using Xamarin.Essentials;

namespace com.quadeVo
{
    public partial class AddInvoiceActivity : NewItemApplicationPage, Android.Views.View.IOnClickListener
    {
        /// <summary>
        /// Sets up every view field and event subscription the form uses, so it must run before any
        /// handler or method that reads these fields. It ends with InitAutoFill, which therefore
        /// sees all fields already bound.
        /// </summary>
        private void InitializeWidget()
        {
            // The UI context is created first because the statements below fill in its layouts,
            // spinners and check boxes.
            context.UIContext = new quadevo.bratera.Helpers.AndroidUIContext(this, ViewModel.Current);
            context.UIContext.MainLayout = new AndroidViewGroup(FindViewById<LinearLayout>(Resource.Id.invoiceContent));
            context.UIContext.MoreDetailsLayout = new AndroidViewGroup(FindViewById<LinearLayout>(Resource.Id.detailsElements));
            // PrepareMainLayout runs only after both MainLayout and MoreDetailsLayout are
            // assigned.
            PrepareMainLayout();

            viewProject = FindViewById<LinearLayout>(Resource.Id.viewProject);
            // The project field is wrapped together with viewProject, the container that
            // SetIndicatorForMandatoryFields later marks as mandatory.
            context.UIContext.EditTextProject = new AndroidEditText(FindViewById<EditText>(Resource.Id.editTextProject), null, false, false, viewProject);

            spinnerCategory = FindViewById<Spinner>(Resource.Id.spinnerCategory);
            spinnerIsReceipt = FindViewById<Spinner>(Resource.Id.spinnerIsReceipt);

            // ToList passes the spinner a new list built from the active categories. The pattern
            // `item is { IsReadOnly: true }` is true only for a non-null, read-only item, so a
            // null item gives an editable spinner.
            context.UIContext.SpinnerCategory = new AndroidSpinner<Category>(context?.ListActiveCategories.ToList(), spinnerCategory, item is { IsReadOnly: true }, this);
            // The receipt spinner uses the fixed IsReceipt.Options list and has the same read-only
            // rule as the category spinner.
            context.UIContext.SpinnerIsReceipt = new AndroidSpinner<IsReceipt>(NoteDeFraisPortable.Model.IsReceipt.Options, spinnerIsReceipt, item is { IsReadOnly: true }, this);

            var toReimburseElements = FindViewById<RelativeLayout>(Resource.Id.viewToRiemburse);
            radioGroupToReimburse = FindViewById<RadioGroup>(Resource.Id.radioGroupToReimburse);
            toReimburseYes = FindViewById<RadioButton>(Resource.Id.toReimburseYes);
            toReimburseNo = FindViewById<RadioButton>(Resource.Id.toReimburseNo);
            // The reimburse check box is backed by a two-button radio group: the yes id and the no
            // id.
            context.UIContext.ToReimBurseCheckBox = new quadevo.AndroidCheckBox(
                radioGroupToReimburse, toReimburseYes.Id, toReimburseNo.Id, view: toReimburseElements);
            var billableElements = FindViewById<RelativeLayout>(Resource.Id.viewBillable);
            var radioGroupBillable = FindViewById<RadioGroup>(Resource.Id.checkboxBillable);
            var billableYes = FindViewById<RadioButton>(Resource.Id.billableYes);
            var billableNo = FindViewById<RadioButton>(Resource.Id.billableNo);
            var billableNotConcerned = FindViewById<RadioButton>(Resource.Id.billableNotConcerned);
            // Billable has a third state: the not-concerned button id is passed along with yes and
            // no, so the group can express more than true or false.
            context.UIContext.BillableCheckBox = new quadevo.AndroidCheckBox(radioGroupBillable, billableYes.Id, billableNo.Id, billableNotConcerned.Id, billableElements);


            // Forwards every custom-field edit reported by the context to CustomFieldValueChanged,
            // along with the field id and its new value.
            context.FieldChanged = (customFieldId, value) => CustomFieldValueChanged(customFieldId, value);
            // Looks up the OCR custom field by the external id "MerchantInvoiceId". If no field is
            // found, the null-conditional leaves ocrCustomFieldId null. A non-null result that is
            // not an AWithSyncState makes the explicit cast throw.
            ocrCustomFieldId = ((AWithSyncState)ViewModel.Current.GetOCRCustomFieldByExternalId("MerchantInvoiceId"))?.Id;

            addCoworkerButton = FindViewById<ImageButton>(Resource.Id.addCoworkerButton);
            pc = FindViewById<EditText>(Resource.Id.pc);
            editTextNote = FindViewById<EditText>(Resource.Id.editTextNote);

            imageViewInvoice = FindViewById<ImageView>(Resource.Id.imageViewInvoice);
            imageViewPhotoSignature = FindViewById<ImageView>(Resource.Id.imageViewPhotoSignature);
            layoutAttachedFiles = FindViewById<LinearLayout>(Resource.Id.layoutAttachedFiles);
            layoutSeeTranslatedInvoice = FindViewById<LinearLayout>(Resource.Id.layoutSeeTranslatedInvoice);
            viewShowTag = FindViewById<LinearLayout>(Resource.Id.viewShowTag);
            txtTagsCount = FindViewById<TextView>(Resource.Id.txtTagsCount);
            txtAttachedFilesCount = FindViewById<TextView>(Resource.Id.txtAttachedFilesCount);
            relativeLayoutPhoto = FindViewById<ImageView>(Resource.Id.layoutPhoto);

            detailsButton = FindViewById<TextView>(Resource.Id.detailsButton);
            hideDetailsButton = FindViewById<TextView>(Resource.Id.hideDetails);
            showVatFreeAmount = FindViewById<TextView>(Resource.Id.showVatFreeAmount);
            enableEditTotalToreimburse = FindViewById<TextView>(Resource.Id.enableEditTotalToreimburse);
            disableEditTotalToreimburse = FindViewById<TextView>(Resource.Id.disableEditTotalToreimburse);
            hideVATFreeAmount = FindViewById<TextView>(Resource.Id.hideVATFreeAmount);
            lblVatFreeAmount = FindViewById<TextView>(Resource.Id.lblVatFreeAmount);

            editTextValueToReimburse = FindViewById<EditText>(Resource.Id.editTextValueToReimburse);
            editTextConvertedValueToReimburse = FindViewById<EditText>(Resource.Id.editTextConvertedValueToReimburse);
            lblValueToReimburse = FindViewById<TextView>(Resource.Id.lblValueToReimburse);
            lblValue = FindViewById<TextView>(Resource.Id.lblValue);
            lblAlert = FindViewById<TextView>(Resource.Id.lblAlert);
            detailsElements = FindViewById<LinearLayout>(Resource.Id.detailsElements);
            showHideVatFreeAmount = FindViewById<LinearLayout>(Resource.Id.showHideVatFreeAmount);
            vatFreeAmountLayout = FindViewById<LinearLayout>(Resource.Id.vatFreeAmountLayout);
            vatFreeAmountContainer = FindViewById<LinearLayout>(Resource.Id.vatFreeAmountContainer);
            vatLayout = FindViewById<LinearLayout>(Resource.Id.vatLayout);
            viewConversion = FindViewById<TableRow>(Resource.Id.viewConversion);
            viewConvertedValueToReimburse = FindViewById<TableRow>(Resource.Id.viewConvertedValueToReimburse);
            viewMerchantName = FindViewById<LinearLayout>(Resource.Id.viewMerchantName);
            viewAddress = FindViewById<LinearLayout>(Resource.Id.viewAddress);
            viewCity = FindViewById<LinearLayout>(Resource.Id.viewCity);
            viewZipCode = FindViewById<LinearLayout>(Resource.Id.viewZipCode);
            viewMerchantVatNumber = FindViewById<LinearLayout>(Resource.Id.viewMerchantVatNumber);
            viewDescription = FindViewById<LinearLayout>(Resource.Id.viewDescription);
            viewTips = FindViewById<LinearLayout>(Resource.Id.viewTips);
            viewCoworkers = FindViewById<LinearLayout>(Resource.Id.viewCoworkers);
            viewTransactions = FindViewById<LinearLayout>(Resource.Id.viewTransactions);
            viewName = FindViewById<LinearLayout>(Resource.Id.viewName);
            viewDate = FindViewById<LinearLayout>(Resource.Id.viewDate);
            viewMission = FindViewById<LinearLayout>(Resource.Id.viewMission);
            layoutValueToReimburse = FindViewById<TableRow>(Resource.Id.layoutValueToReimburse);
            viewPaymentInstrument = FindViewById<LinearLayout>(Resource.Id.viewPaymentInstrument);
            viewCountry = FindViewById<LinearLayout>(Resource.Id.viewCountry);
            countryHelp = FindViewById<ImageView>(Resource.Id.country_help);
            viewImage = FindViewById<RelativeLayout>(Resource.Id.viewImage);
            rateLayout = FindViewById<LinearLayout>(Resource.Id.rateLayout);
            viewLodging = FindViewById<LinearLayout>(Resource.Id.viewLodging);
            txtLodging = FindViewById<TextView>(Resource.Id.txtLodging);

            categoryLayout = FindViewById<LinearLayout>(Resource.Id.categoryLayout);
            isReceiptLayout = FindViewById<LinearLayout>(Resource.Id.isReceiptLayout);

            perdiemDetailsLayout = FindViewById<LinearLayout>(Resource.Id.perdiemDetailsLayout);
            LblTTCAugmentedWarning = FindViewById<TextView>(Resource.Id.lblTTCAugmentedWarning);
            LblLodging = FindViewById<TextView>(Resource.Id.lblLodging);
            imageFeaturesInfoIcon = FindViewById<ImageView>(Resource.Id.imageFeaturesInfoIcon);
            // Below Lollipop (API level 21) the layout keeps its default background.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
                perdiemDetailsLayout.SetBackgroundResource(Resource.Drawable.add_invoice_footer_warning_background);

            addSubValueButton = FindViewById<ImageButton>(Resource.Id.addSubValueButton);
            // The four delete buttons are added in slot order 1 to 4. The same index therefore
            // addresses the same VAT slot here and in the component, value and rate lists below.
            listBtnDeleteRatView.Add(FindViewById<ImageButton>(Resource.Id.delete_rate1ImageButton));
            listBtnDeleteRatView.Add(FindViewById<ImageButton>(Resource.Id.delete_rate2ImageButton));
            listBtnDeleteRatView.Add(FindViewById<ImageButton>(Resource.Id.delete_rate3ImageButton));
            listBtnDeleteRatView.Add(FindViewById<ImageButton>(Resource.Id.delete_rate4ImageButton));

            viewTva = FindViewById<TableRow>(Resource.Id.viewTva);
            viewValue = FindViewById<TableRow>(Resource.Id.viewValue);
            viewTotalValue = FindViewById<TableRow>(Resource.Id.viewTotalValue);

            editTextVatRate = FindViewById<EditText>(Resource.Id.editTextVatRate);
            txtVatRate = FindViewById<TextView>(Resource.Id.txtVatRate);
            editTextVatValue = FindViewById<EditText>(Resource.Id.editTextVatValue);
            LblTotalValue = FindViewById<TextView>(Resource.Id.lblTotalValue);

            // Four VAT component rows, indexed 0 to 3 to match the delete buttons, VAT values and
            // VAT rates.
            tvaComponentsViews.Add(FindViewById<TableRow>(Resource.Id.tvaComponent1));
            tvaComponentsViews.Add(FindViewById<TableRow>(Resource.Id.tvaComponent2));
            tvaComponentsViews.Add(FindViewById<TableRow>(Resource.Id.tvaComponent3));
            tvaComponentsViews.Add(FindViewById<TableRow>(Resource.Id.tvaComponent4));

            // VAT amount fields for slots 1 to 4, kept parallel by index to tvaComponentsViews.
            listTextFieldVatValues.Add(FindViewById<EditText>(Resource.Id.editTextVatValue1));
            listTextFieldVatValues.Add(FindViewById<EditText>(Resource.Id.editTextVatValue2));
            listTextFieldVatValues.Add(FindViewById<EditText>(Resource.Id.editTextVatValue3));
            listTextFieldVatValues.Add(FindViewById<EditText>(Resource.Id.editTextVatValue4));

            // VAT rate fields for slots 1 to 4, in the same index order as the amount fields.
            listTextFieldVatRate.Add(FindViewById<EditText>(Resource.Id.editVatRate1));
            listTextFieldVatRate.Add(FindViewById<EditText>(Resource.Id.editVatRate2));
            listTextFieldVatRate.Add(FindViewById<EditText>(Resource.Id.editVatRate3));
            listTextFieldVatRate.Add(FindViewById<EditText>(Resource.Id.editVatRate4));

            editTextConversion = FindViewById<EditText>(Resource.Id.editTextConversion);
            editTextConversionRate = FindViewById<EditText>(Resource.Id.editTextConversionRate);
            viewConversionRate = FindViewById<LinearLayout>(Resource.Id.viewConversionRate);

            // Both the photo placeholder and the invoice image are made clickable and share
            // CheckBeforeTakePicture, so tapping either starts the same picture flow.
            relativeLayoutPhoto.Clickable = true;
            imageViewInvoice.Clickable = true;
            imageViewInvoice.Click += CheckBeforeTakePicture;
            relativeLayoutPhoto.Click += CheckBeforeTakePicture;

            editTextVatFreeAmount = FindViewById<EditText>(Resource.Id.editTextVatFreeAmount);
            editTextTips = FindViewById<EditText>(Resource.Id.editTextTips);
            editTextInvoiceValue = FindViewById<EditText>(Resource.Id.editTextInvoiceValue);

            // Any edit to the invoice value, lodging, tips, total, conversion amount or conversion
            // rate triggers RecomputeView. LblTotalValue is a TextView, so it fires when its text
            // is set from code rather than typed.
            editTextInvoiceValue.TextChanged += RecomputeView;
            txtLodging.TextChanged += RecomputeView;
            editTextTips.TextChanged += RecomputeView;
            LblTotalValue.TextChanged += RecomputeView;
            editTextConversion.TextChanged += RecomputeView;
            editTextConversionRate.TextChanged += RecomputeView;
            // Toggling billable or to-reimburse also recomputes, so the totals follow the radio
            // groups as well as the text fields.
            context.UIContext.BillableCheckBox.CheckedChanged += RecomputeView;
            context.UIContext.ToReimBurseCheckBox.CheckedChanged += RecomputeView;
            // Editing the reimbursable value does not trigger a full recompute. It only refreshes
            // the local-currency display of that value.
            editTextValueToReimburse.TextChanged += (object sender, TextChangedEventArgs events) => DisplayValueToReimburseInLocalCurrencyIfNeeded();

            // ToReimburse
            radioGroupToReimburse = FindViewById<RadioGroup>(Resource.Id.radioGroupToReimburse);
            toReimburseYes = FindViewById<RadioButton>(Resource.Id.toReimburseYes);
            toReimburseNo = FindViewById<RadioButton>(Resource.Id.toReimburseNo);
            viewToRiemburse = FindViewById<RelativeLayout>(Resource.Id.viewToRiemburse);

            // isCredit
            viewIsCredit = FindViewById<RelativeLayout>(Resource.Id.viewIsCredit);

            // Textfield
            editTextMerchantCity = FindViewById<EditText>(Resource.Id.editTextMerchantCity);
            editTextMerchantZipCode = FindViewById<EditText>(Resource.Id.editTextMerchantZipCode);
            editTextMerchantVatNumber = FindViewById<EditText>(Resource.Id.editTextMerchantVatNumber);
            editTextMerchantAddress = FindViewById<EditText>(Resource.Id.editTextMerchantAddress);
            editTextMerchantName = FindViewById<EditText>(Resource.Id.editTextMerchantName);

            currencyLabel = FindViewById<TextView>(Resource.Id.currencyLabel);
            totalValueCurrencyLabel = FindViewById<TextView>(Resource.Id.totalValueCurrencyLabel);
            totalToReimburseCurrencyLabel = FindViewById<TextView>(Resource.Id.totalToReimburseCurrencyLabel);
            convertedTotalToReimburseCurrencyLabel = FindViewById<TextView>(Resource.Id.convertedTotalToReimburseCurrencyLabel);
            lblConvertedValueToReimburse = FindViewById<TextView>(Resource.Id.lblConvertedValueToReimburse);
            userCurrencyLabel = FindViewById<TextView>(Resource.Id.userCurrencyLabel);
            editTextCountry = FindViewById<Button>(Resource.Id.editTextCountry);
            readOnlyIndicator = FindViewById<ExpandableTextView>(Resource.Id.readOnlyIndicator);
            readOnlyIndicator.TitleText = ViewModel.Current.Localization.GetLocalizedString("invoice.readOnly.title");
            hasGuestsIndicator = FindViewById<TextView>(Resource.Id.hasGuestsIndicator);
            pb = FindViewById<TextView>(Resource.Id.pb);
            txtNbUser = FindViewById<TextView>(Resource.Id.txtNbUser);
            txtNbTransaction = FindViewById<TextView>(Resource.Id.txtNbTransaction);
            invoiceContent = FindViewById<LinearLayout>(Resource.Id.invoiceContent);

            advanceCurrencyLabel = FindViewById<TextView>(Resource.Id.advanceCurrencyLabel);
            deductedValueFromAdvanceLabel = FindViewById<TextView>(Resource.Id.deductedValueFromAdvanceLabel);
            viewDeductedValue = FindViewById<TableRow>(Resource.Id.viewDeductedValue);

            spinnerPaymentInstrument = FindViewById<Spinner>(Resource.Id.spinnerPaymentInstrument);
            spinnerRate = FindViewById<Spinner>(Resource.Id.spinnerRate);
            spinnerMission = FindViewById<Spinner>(Resource.Id.spinnerMission);

            radioGroupIsCredit = FindViewById<RadioGroup>(Resource.Id.radioGroupIsCredit);
            isCreditYes = FindViewById<RadioButton>(Resource.Id.isCreditYes);
            isCreditNo = FindViewById<RadioButton>(Resource.Id.isCreditNo);

            pickDate = FindViewById<EditText>(Resource.Id.pickDate);

            // The date field cannot take focus, so no keyboard opens. A tap shows the date dialog,
            // and the focus handler shows it too if the field still ends up focused. A null dialog
            // from OnCreateDialog shows nothing, because of the null-conditional call.
            pickDate.Focusable = false;
            pickDate.Click += (a, b) => OnCreateDialog(DATEDIALOGID)?.ShowSafe(this);
            pickDate.FocusChange += (a, b) => { if (pickDate.HasFocus) OnCreateDialog(DATEDIALOGID)?.ShowSafe(this); };
            detailsButton.Click += (a, b) => HideShowDetailElements();
            hideDetailsButton.Click += (a, b) => HideShowDetailElements();
            // The visibility check turns the button into a toggle: a visible VAT-free section is
            // hidden, and any other state (Invisible or Gone) shows it.
            showVatFreeAmount.Click += (a, b) => ShowOrHideVatFreeAmount(vatFreeAmountLayout.Visibility != ViewStates.Visible);
            // The hide path also recomputes VAT, if the helper exists, so removing the VAT-free
            // amount is reflected in the VAT values.
            hideVATFreeAmount.Click += (a, b) => { ShowOrHideVatFreeAmount(vatFreeAmountLayout.Visibility != ViewStates.Visible); vatMobileHelper?.RecomputeVat(); };
            // The currency and country selectors are started with plain StartActivity and no
            // request code, so no result comes back through OnActivityResult from these calls.
            currencyLabel.Click += (a, b) =>
            {
                var activity = new Intent(this, typeof(CurrencySelectorActivity));
                StartActivity(activity);
            };
            editTextCountry.Click += (a, b) =>
            {
                var activity = new Intent(this, typeof(CountrySelectorActivity));
                StartActivity(activity);
            };
            viewCoworkers.Click += (a, b) => ViewCoworkersClicked();
            viewTransactions.Click += (a, b) => ViewTransactionsClicked();

            // The attached-files screen is told the item type by the full name of the Invoice
            // class.
            layoutAttachedFiles.Click += (a, b) => NavigateToAttachedFilesActivity(typeof(Invoice).FullName);
            layoutSeeTranslatedInvoice.Click += async (sender, eventArgs) => await ViewTranslatedInvoiceClicked();
            viewShowTag.Click += (a, b) => ShowTagsListPopup();
            imageFeaturesInfoIcon.Click += (a, e) => ImageFeaturesInfoIconClicked();
            hasGuestsIndicator.Click += (a, b) => ViewCoworkersClicked();

            // Local helper that recomputes the reimbursable amount for per diem. It reads the
            // current lodging text, gets units for the selected category, lodging and guests, and
            // passes them with currentRulesResult and the invoice's reimbursable value to
            // ReimbursableValueWithRateToDisplay. Its sender and event arguments are not read.
            async System.Threading.Tasks.Task EditTotalToReimburseWithPerdiem(object sender, EventArgs eventArgs)
            {
                var currentLodging = txtLodging.Text;
                var unitsByCategory = ViewModel.Current.GetUnitsByCategory(context.SelectedCategory, currentLodging, selectedGuests);
                await ReimbursableValueWithRateToDisplay(item as Invoice, unitsByCategory, currentRulesResult, GetValueToReimburseFromInvoice(item as Invoice));
            }
            spinnerPaymentInstrument.ItemSelected += this.RecomputeView;
            // Enabling the edit clears the auto-request flag first. EditTotalToReimburseClicked
            // then sets exceptionAsked and pre-fills the field, and only after that is the
            // per-diem amount recomputed.
            enableEditTotalToreimburse.Click += async (sender, eventArgs) =>
            {
                exceptionRequestAutoAsked = false;
                await EditTotalToReimburseClicked();
                await EditTotalToReimburseWithPerdiem(sender, eventArgs);
            };
            // Disabling clears both exception flags before ShowOrHideExceptionRequest, so it
            // receives false and the per-diem recompute runs without an exception request.
            disableEditTotalToreimburse.Click += async (sender, eventArgs) =>
            {
                exceptionAsked = false;
                exceptionRequestAutoAsked = false;
                await ShowOrHideExceptionRequest(exceptionAsked, currentRulesResult);
                await EditTotalToReimburseWithPerdiem(sender, eventArgs);
            };
            // The main VAT value and rate fields share one focus handler.
            editTextVatValue.FocusChange += EditTextVat_FocusChange;
            editTextVatRate.FocusChange += EditTextVat_FocusChange;

            spinnerRate.ItemSelected += this.RecomputeView;

            // Touching anywhere on the invoice content hides the soft keyboard.
            invoiceContent.Touch += (senser, events) => HideKeyBord();
            InitListTextFieldToUpdate();

            // Invisible, rather than Gone, keeps the transactions row's space in the layout when
            // it is not shown.
            viewTransactions.Visibility = ViewModel.Current.ShouldDisplayTransactionView() ? ViewStates.Visible : ViewStates.Invisible;

            // Every checked change in the is-credit group calls OnIsCreditChanged with true.
            radioGroupIsCredit.CheckedChange += (a, b) => OnIsCreditChanged(true);
            perdiemDetailsLayout.Click += (a, b) => NavigateToPerdiemDetailsPage();
            // The country help icon opens an alert with the localized help message, a null title
            // and an OK button.
            countryHelp.Click += (a, b) =>
            {
                var message = ViewModel.Current.Localization.GetLocalizedString("invoice.countryHelp.message");
                ViewExtensions.DisplayAlertDialog(
               null,
               ViewModel.Current.Localization.GetLocalizedString("choice.ok"),
               message);
            };
            // When the company settings have a social reason, the merchant name cannot be typed.
            // Tapping it opens the company auto-complete page, whose selection is handed to
            // AutoFillMerchantFieldsBasedOnMerchantName.
            if (SettingsHelpers.HasSocialReason(ViewModel.Current.CompanySettings))
            {
                editTextMerchantName.Focusable = false;
                editTextMerchantName.Click += async (a, b) => ViewModel.NavigationService.ShowAutoCompleteCompaniesSelectorPage(AutoFillMerchantFieldsBasedOnMerchantName);
            }
            // creditInvoice is loaded only after every view is bound, just before InitAutoFill.
            creditInvoice = GetDeserializedCreditInvoice();
            InitAutoFill();
            
        }

        /// <summary>
        /// Picks one of three per-diem screens. The German rule is checked first, so it wins if
        /// both checks pass. Next comes the web view for the other rule, and otherwise a message is
        /// shown. item is cast with as, so a non-Invoice item reaches both checks as null.
        /// </summary>
        private void NavigateToPerdiemDetailsPage()
        {
            var invoiceInRule = item as Invoice;
            if (ViewModel.Current.UserCanDisplayGermanPerdiemDetails(invoiceInRule))
            {
                NavigateToPerdiemDetails();
            } else if (ViewModel.Current.UserCanDisplayIEGPerdiemDetails(invoiceInRule))
            {
                var activity = new Intent(this, typeof(quadevo.bratera.Activities.Forms.WebViewActivity));
                // Builds the portal route from the invoice id, the user id and the read-only flag.
                // Interpolating a bool writes True or False, so a read-only invoice adds
                // isReadOnly=True. The other query values are fixed.
                var current = $"/Portal/#/PerdiemDetails/{invoiceInRule.Id}?userId={ViewModel.Current.User.Id}&isMileage=false&isLast=false&isFirst=true&useType=1&canBeRefreshed=false&currentInvoicesViewState=1&isReadOnly={invoiceInRule.IsReadOnly}&isFromMobile=true";
                activity.PutExtra("RedirectionPath", current);
                activity.PutExtra("PageTitle", ViewModel.Current.Localization.GetLocalizedString("perDiem.title"));
                // Started for a result under PerdiemWebViewRequestCode, so the activity's result
                // handling can tell this web view apart from other screens.
                StartActivityForResult(activity, Constants.PerdiemWebViewRequestCode);
            }
            else
            {
                // Shown when neither per-diem details screen is allowed for this invoice.
                ViewModel.Current.Device.ShowMessage(string.Empty, ViewModel.Current.Localization.GetLocalizedString("invoice.perdiem.message"), this);
            }
        }

        /// <summary>
        /// Turns on the exception request and then pre-fills the reimbursable field. If a
        /// company-currency value exists and the user's currency differs, ignoring case, from the
        /// selected currency symbol, that value is used; otherwise the typed invoice value is used.
        /// For example, with user currency EUR, selected USD and a company value "92.50", the field
        /// gets "92.50"; with EUR selected, it gets the invoice value text.
        /// </summary>
        private async System.Threading.Tasks.Task EditTotalToReimburseClicked()
        {
            exceptionAsked = true;
            await ShowOrHideExceptionRequest(exceptionAsked, currentRulesResult);
            // An empty or whitespace-only company-currency string counts as missing and falls back
            // to the invoice value text.
            var txtValueToReimburse = !string.IsNullOrWhiteSpace(invoiceValueInCompanyCurrency) && !ViewModel.Current.User.Currency.Equals(SelectedCurrency.Symbol, StringComparison.OrdinalIgnoreCase) ? invoiceValueInCompanyCurrency : editTextInvoiceValue.Text;
            FocusOnEditTextAndSetValue(editTextValueToReimburse, txtValueToReimburse);
        }

        /// <summary>
        /// Does nothing without an item. Otherwise it passes a new list holding the selected
        /// guests, or an empty list when there are none. Guests added or removed on the coworker
        /// screen then do not change selectedGuests until a result comes back.
        /// </summary>
        private void ViewCoworkersClicked()
        {
            if (item != null)
            {
                if (selectedGuests != null)
                    ViewModel.SelectedCoworkersFromXamlForms = new List<Guest>(selectedGuests);
                else
                    ViewModel.SelectedCoworkersFromXamlForms = new List<Guest>();

                var activity = new Intent(this, typeof(quadevo.CoWorkerListActivity));
                // The "D" format writes the id as 32 hex digits with hyphens. The result returns
                // under RequestCode.ItemizedGuests.
                activity.PutExtra("invoiceId", item.Id.ToString("D"));
                StartActivityForResult(activity, (int)RequestCode.ItemizedGuests);
            }
        }
        /// <summary>
        /// If item is not an Invoice, the null-conditional passes null to the notification screen
        /// instead of throwing.
        /// </summary>
        private void ImageFeaturesInfoIconClicked()
        {
            var invoice = item as Invoice;
            NavigateToNotificationMessagesActivity(invoice?.GetImageFeaturesInfo());
        }
        /// <summary>
        /// Unlike the coworker flow, this hands ViewModel the same selectedTransactions list object
        /// rather than a new list, and starts the screen without a request code. Guid.ToString()
        /// with no format argument also gives the "D" form.
        /// </summary>
        private void ViewTransactionsClicked()
        {
            if (item != null)
            {
                ViewModel.SelectedTransactionsFromXamlForms = selectedTransactions;
                var activity = new Intent(this, typeof(quadevo.TransactionListActivity));
                activity.PutExtra("invoiceId", item.Id.ToString());
                this.StartActivity(activity);
            }
        }

        /// <summary>
        /// The translated invoice is shown by the view model; item is passed through an as cast, so
        /// a non-Invoice item arrives as null.
        /// </summary>
        private async System.Threading.Tasks.Task ViewTranslatedInvoiceClicked()
        {
            var invoice = item as Invoice;
            await ViewModel.Current.ViewTranslatedInvoice(invoice, this);
        }

        /// <summary>
        /// Exactly four containers get the mandatory indicator: category, the value row, project
        /// and rate.
        /// </summary>
        private void SetIndicatorForMandatoryFields()
        {
            categoryLayout.SetMandatoryIndicator();
            viewValue.SetMandatoryIndicator();
            viewProject.SetMandatoryIndicator();
            rateLayout.SetMandatoryIndicator();
        }
    }
}
