using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using com.quadeVo.CustomCamera;
using com.quadeVo.CustomCamera.ImageCropper;
using com.quadeVo.FormulaireAjout;
using com.quadeVo.Image;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Foundations.ExchangeRates.Models;
using Bratera.Helpers;
using Bratera.Mobile;
using Microsoft.IdentityModel.Clients.ActiveDirectory;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;
using XamlForms.Models;
using CustomFieldHelpers = Bratera.Helpers.CustomFieldHelpers;
using Android.Content;
using Bratera.Service.Common;

namespace com.quadeVo
{
    public partial class AddInvoiceActivity : NewItemApplicationPage, View.IOnClickListener
    {
        void ShowOrHideTotalValue()
        {
            decimal value;
           
            decimal tips;
            // If either parse fails, its out value stays 0, so an unreadable field adds nothing to
            // the total.
            var hasTips = ViewModel.Current.TryParseDecimal(editTextTips.Text, out tips)
                             && (tips != decimal.Zero);
            // The total row appears only when a non-zero tip is entered, so a tip of 0 keeps the
            // form to the single amount field.
            viewTotalValue.Visibility = hasTips ? ViewStates.Visible : ViewStates.Gone;
            ViewModel.Current.TryParseDecimal(editTextInvoiceValue.Text, out value);
            // The shown total is amount plus tips, for example 12.50 + 2.00 gives 14.50, formatted
            // with the selected currency symbol.
            LblTotalValue.Text = ViewModel.Current.TryProcessDecimalToString(value+tips, SelectedCurrency?.Symbol);
        }

        string GetInvoiceTotalValue()
        {
            // The total label is read only while visible, so tips count toward the total only when
            // a non-zero tip was entered.
            var valueToReturn = viewTotalValue.Visibility == ViewStates.Visible ? LblTotalValue.Text : editTextInvoiceValue.Text;
            return ViewModel.Current.RoundDecimalStrWithCurrency(valueToReturn, SelectedCurrency?.Symbol);
        }

        public void SetVatToEditText(Invoice invoice)
        {
            // The helper is filled from the invoice first, so its line count below matches this
            // invoice.
            vatMobileHelper.SetFromInvoice(invoice);

            // Extra VAT component rows are revealed only for two or more lines; with one line the
            // default view is left as is.
            if (vatMobileHelper.TVAlines > 1)
            {
                // Each index must exist in tvaComponentsViews, so that list must hold at least
                // TVAlines entries.
                for (int index = 0; index < vatMobileHelper.TVAlines; index++)
                {
                    this.tvaComponentsViews[index].Visibility = ViewStates.Visible;
                }
            }

        }

        protected override Task<ABindableWithSyncStateAndReadOnly> GetNewItem()
        {
            var newInvoice = ViewModel.Current.GetNewInvoice(false, false, mission);
            CustomFieldHelpers.SetBillableInvoice(
                () => ViewModel.Current.IsBillableInvoice(newInvoice, true)
                , context.UIContext.BillableCheckBox
            );
            FillingSpinner(newInvoice, true);
            
            radioGroupToReimburse.Check(ViewModel.Current.DefaultIsToReimburse(GetSelectedPaymentInstrument(newInvoice))? toReimburseYes.Id:toReimburseNo.Id);
            context.CustomFieldsUseType = CustomFieldUseTypeEnum.InvoiceItem;

            CustomFieldHelpers.SetCustomFields(newInvoice, context, null, (invoice, customFieldsValue, isCategoryChanged) =>
            {
                ShowHideRuleNotification(newInvoice, context.SelectedSpinnerCustomFieldValuesDic, isCategoryChanged);
            }, ViewModel.Current);

            return Task.FromResult<ABindableWithSyncStateAndReadOnly>(newInvoice);
        }

        public decimal? GetValueToReimburseFromInvoice(Invoice invoice)
        {
            // When the reimbursement field is hidden, the stored value is kept unchanged, and it
            // is null when there is no invoice.
            if(layoutValueToReimburse.Visibility != ViewStates.Visible)
            {
                return invoice?.ValueToReimburse;
            }

            // Only a visible field is parsed from the entered text, together with the selected
            // currency.
            var valueToReturn = ViewModel.Current.GetTotalToReimburse(editTextValueToReimburse.Text, SelectedCurrency);

            return valueToReturn;
        }

        public decimal? GetSelectedReimbursementRate()
        {
            // A rate is returned only when the rate spinner is visible and a real category
            // (non-empty Guid) is selected; otherwise null.
            var valueToReturn = spinnerRate.Visibility == ViewStates.Visible && context?.SelectedCategory?.Id is { } id && id != Guid.Empty
                ? (spinnerRate.Adapter as CustomAdapterSpinner<DecimalRateUIModel>).GetItem(spinnerRate.SelectedItemPosition).Rate
                : null;

            return valueToReturn;
        }

        public PaymentInstrument GetSelectedPaymentInstrument(Invoice invoice, bool shouldDisplayInvoicePaymentInstrument = false)
        {
            // A hidden payment instrument section always means no payment instrument.
            if (viewPaymentInstrument.Visibility == ViewStates.Gone)
            {
                return null;
            }

            // The native spinner counts as empty when it has no adapter, no items, or a selected
            // position outside 0..Count-1.
            var isSpinnerPaymentEmpty = spinnerPaymentInstrument.Adapter is null || spinnerPaymentInstrument.Adapter.IsEmpty || spinnerPaymentInstrument.SelectedItemPosition >= spinnerPaymentInstrument.Adapter.Count || spinnerPaymentInstrument.SelectedItemPosition < 0;
            var isXamarinFormsSpinnerPaymentEmpty = AndroidSpinnerPaymentInstrument == null || AndroidSpinnerPaymentInstrument.SelectedItem == null;
            
            // Null is returned only when neither the native spinner nor the forms spinner holds a
            // selection.
            if (isSpinnerPaymentEmpty && isXamarinFormsSpinnerPaymentEmpty)
            {
                return null;
            }

            // Verify if payment bound to invoice are in a list sent by Xamarin Forms
            if (ViewModel.SelectedPaymentInstrumentFromXamlForms != null)
            {
                // A selection made on the forms screen takes priority over every other source.
                return ViewModel.SelectedPaymentInstrumentFromXamlForms;
            }
            
            // If the item is an invoice and we can use
            // manual consumption advance or if we want to add the invoice inside payment,
            // we are returning(from the DB)
            // the payment instrument used for the invoice
            if (!context.IsNewItem && SettingsHelpers.HasManualConsumptionAdvance(ViewModel.Current.CompanySettings) || shouldDisplayInvoicePaymentInstrument)
            {
                // When no stored instrument matches the invoice's id, the code falls through to
                // the native spinner.
                var paymentInstrument = ViewModel.Current.PaymentInstruments?.FirstOrDefault(pi => pi.Id == invoice?.PaymentInstrument_Id);

                if (paymentInstrument != null)
                {
                    return paymentInstrument;
                }
            }

            // Even if it's not necessary, getting the paymwent instrument
            // from the spinner due to a problem that can appear when adding an invoice
            // to a payment and in this case the XamarinFormsSpinner is not loaded because
            // we are in the nativeSpinner section of the app.
            if (!isSpinnerPaymentEmpty)
            {
                // The position was range-checked above, so GetItem is called only with a valid
                // index.
                return (spinnerPaymentInstrument.Adapter as CustomAdapterSpinner<PaymentInstrument>).GetItem(spinnerPaymentInstrument.SelectedItemPosition);
            }
            

            return null;
        }

        protected void CustomFieldValueChanged(Guid customFieldId, object value)
        {
            // Only the OCR custom field affects the VAT number field; other custom field changes
            // are ignored here.
            if(customFieldId.Equals(ocrCustomFieldId))
            {
                if(value is string ocrValue)
                {
                    // The value is kept so the VAT number state can be worked out again from it
                    // later.
                    ocrCustomFieldValue = ocrValue;
                    CheckInvoiceMerchantVatNumberFieldState();
                }
            }
        }

        private void CheckInvoiceMerchantVatNumberFieldState()
        {
            var hiddenFields = GetHiddenFieldsForAllCatgoriesList();
            // The field state comes first from category, country and hidden-field rules, then is
            // adjusted by the OCR value.
            var currentVatNumberFielsState = ViewModel.Current.FieldState(context.SelectedCategory, context.SelectedCountry, nameof(FieldsState.InvoiceMerchantVatNumber), hiddenFields);
            var currentState = ViewModel.Current.GetVatNumberFieldStateBasedOnCIFNIF(currentVatNumberFielsState, context.SelectedCountry, ocrCustomFieldValue);
            ShowHideFields(currentState, viewMerchantVatNumber);
        }

        protected override bool ShowReturnConfirmation()
        {
            // Only invoices are compared; any other item never triggers the return confirmation.
            if ((item as Invoice) is { } invoice)
            {
				try
				{
                    // Every field the user can edit is passed so that any difference from the
                    // stored invoice asks for confirmation.
                    return ViewModel.Current.IsInvoiceModified(
			                     invoice,
			                     addedNewPhoto,
			                     deletedPhoto,
			                     pc.Text,
			                     GetInvoiceTotalValue(),
			                     SelectedCurrency.Symbol,
			                     pickDate.Text,
			                     context.SelectedCategory,
			                     (spinnerMission.Adapter as CustomAdapterSpinner<Mission>).GetItem(spinnerMission.SelectedItemPosition),
			                     editTextMerchantName.Text,
			                     GetSelectedPaymentInstrument(invoice),
			                     IsToReimburse(),
			                     context.UIContext.BillableCheckBox.IsChecked(),
				                 context.SelectedProject,
				                 selectedGuests,
					             context.SelectedCountry.Code,
			                     editTextMerchantCity.Text,
			                     editTextMerchantZipCode.Text,
			                     editTextMerchantAddress.Text,
			                     editTextMerchantVatNumber.Text,
					             editTextNote.Text,
                                 editTextVatValue.Text,
                                 editTextVatRate.Text,
                                 ViewModel.Current.GetCustomFields(
                                    CustomFieldHelpers.GetVisibleCustomFields(context)
                                    , CustomFieldHelpers.GetValueFromJavaObject<CustomFieldValue>(context.SelectedCustomFieldValuesObjects)
                                    , context.SelectedSpinnerCustomFieldValuesDic
                                    , item as Invoice
                                    , out var needToUpdateCategory));
				}
				catch(NullReferenceException nullException)
				{
                    // A null-reference failure is logged with the invoice id and stack trace, then
                    // treated as unmodified, so the user leaves without a prompt.
                    var dic = new Dictionary<string, string>()
                    {
                        { "invoiceId", invoice?.Id.ToString() },
                        { "Message", nullException.Message },
                        { "Source", nullException.Source },
                        { "StackTrace", nullException.StackTrace }
                    };

                    ViewModel.Current.Device.AppCenterTrackEvent($"{nameof(AddInvoiceActivity)}.{nameof(ShowReturnConfirmation)}", dic);
					return false;
				}
				catch(Exception exception)
				{
                    // Any other failure is reported and also returns false, so leaving the page is
                    // never blocked by an error.
                    ViewModel.Current.Device.AppCenterReportException(exception);
                    return false;
				}
            }
            return false;
        }
        

        public int GetSpinnerItemPosition(string tag, Invoice invoice)
        {
            // The "mission" and "country" tags match case-sensitively, while "payment" matches in
            // any case.
            if (tag.Equals("mission"))
            {
                // This call assumes the invoice is not null for every tag.
                return spinnerMission.GetSpinnerItemPositionForSpinnerWithObj<ExtendedMission>(invoice.Mission_Id);
            }
            else if (tag.Equals("payment", StringComparison.InvariantCultureIgnoreCase))
            {
                if (invoice.PaymentInstrument_Id != null)
                    return spinnerPaymentInstrument.GetSpinnerItemPositionForSpinnerWithObj<PaymentInstrument>(invoice.PaymentInstrument_Id.Value);
                else
                    return 0; // Select no advance Payment in this case
            }
            else if (tag.Equals("country"))
            {
                // An unknown country code falls back to position 0.
                return GetCountryPositionFromList(invoice.MerchantCountry);
            }

            return 0;
        }

        public int GetCountryPositionFromList(string tag)
        {
            // The index follows the order of ViewModel.Current.Countries, which must match the
            // spinner's item order.
            int index = 0;
            foreach (var item in ViewModel.Current.Countries)
            {
                if (tag == item.Code)
                {
                    return index;
                }

                index++;
            }

            // No match returns 0, the first country, so a missing code still leaves a valid
            // selection.
            return 0;
        }

        public int GetSpinnerDefaultItemPosition(string tag, bool? isInvoiceToReimburse)
        {
            if (tag.Equals("country"))
            {
                return GetCountryPositionFromList(ViewModel.Current.GetDefaultCountryCode());
            }
            else if (tag.Equals("payment", StringComparison.InvariantCultureIgnoreCase))
            {
                // A null default leaves the spinner on its first entry.
                var paymentInstrument = ViewModel.Current.GetDefaultOrEmptyPaymentInstrument(isInvoiceToReimburse);

                if (paymentInstrument == null)
                {
                    return 0;
                }
                else
                {
                    var assignablePaymentInstrument = ViewModel.Current.GetAssignablePaymentInstruments(null);

                    // An empty Guid marks a placeholder instrument; it is put first in the list,
                    // so its position is always 0.
                    if (paymentInstrument.Id.Equals(Guid.Empty))
                    {
                        // The null-conditional skips the insert when there is no list, and
                        // RefreshData then receives null.
                        assignablePaymentInstrument?.Insert(0, paymentInstrument);
                        AndroidSpinnerPaymentInstrument.RefreshData(assignablePaymentInstrument);
                        return 0;
                    }
                    
                    AndroidSpinnerPaymentInstrument.RefreshData(assignablePaymentInstrument);
                    // IndexOf returns -1 when the default is not among the assignable instruments.
                    return assignablePaymentInstrument.IndexOf(paymentInstrument);

                }
            }

            return 0;
        }

        public void ShowMoreDetailFromInvoiceState()
        {
            // A custom field placed at or after the details position forces the details section
            // open, since it would otherwise be hidden.
            if(!context.SuitableCustomFields.IsNullOrEmpty() && context.SuitableCustomFields.Any(c => c.GetPosition(FormTypeEnum.Invoice) >= Resources.GetInteger(Resource.Integer.formPositioning_value_invoiceDetails)))
            {
                detailsElements.Visibility = ViewStates.Visible;
                detailsButton.Visibility = ViewStates.Gone;
            }
            else
            {
                // A "Guid" extra means an existing item is being edited, so details open directly;
                // a new item shows the expand button instead.
                detailsButton.Visibility = string.IsNullOrEmpty(Intent.GetStringExtra("Guid")) ? ViewStates.Visible : ViewStates.Gone;
                detailsElements.Visibility = string.IsNullOrEmpty(Intent.GetStringExtra("Guid")) ? ViewStates.Gone : ViewStates.Visible;
            }
        }

#if false // repeat: the fuller OnStart is in AddInvoiceActivity.ActivityResult.cs
        protected override async void OnStart()
        {
            base.OnStart();

            if (item is Invoice invoice)
            {
                // OnStart runs again on rotation and on return to the page; DoOnStart keeps the
                // one-time work from repeating.
                await DoOnStart(invoice);
            }
        }
#endif

        private async Task DoOnStart(Invoice invoice)
        {
            // Pas besoin de faire ça à chaque fois que l'utilisateur tourne son téléphone (OnStart est appelé
            // dans ce cas aussi). Du coup, on met à jour l'image que si c'est le premier chargement.
            if (startAppCounter <= 0)
            {
                // The counter is raised before the first await, so an OnStart arriving during the
                // download does not repeat this block.
                startAppCounter = startAppCounter + 1;

                await SetInvoiceImageFromPDFIfNeeded(invoice);

                // Subscription locking runs before the per diem setup, and the per diem setup can
                // then narrow the form further.
                DisableInvoiceFormIfSubscription(invoice);

                PrepareFormForPerdiemIfNeeded(invoice);

                DisablePaymentInstrumentFieldIfNeeded(invoice);

                // Reimbursement conversion and factor are set up last, after the per diem code may
                // have hidden their layouts.
                ConfigureConvertedValueToReimbursement(context);
                ConfigureFactorToReimbursement(context);
            }
        }

#if false // repeat: the fuller ConnectivityChanged is in AddInvoiceActivity.ModelEvents.cs
        public override void ConnectivityChanged(object sender, Xamarin.Essentials.ConnectivityChangedEventArgs e)
        {
            base.ConnectivityChanged(sender, e);

            // The warning shows once per sent invoice, because the flag is reset right after the
            // toast.
            if (resultLoadSync.TransactionIsInvoiceSended())
            {
                WarningDialogMessage.MakeText(SnackToastMessageIndicator(ViewModel.Current.Localization.GetLocalizedString("warning.save.synchroInProgress")), ToastLength.Long).Show();
                resultLoadSync.ResetTransactionIsInvoiceSended();
            }
        }
#endif

        private async Task SetInvoiceImageFromPDFIfNeeded(Invoice invoice)
        {
            // A PDF preview is built only for an existing PDF attachment that the user has not
            // replaced and when storage access is granted.
            if (invoice.HasPhoto && !String.IsNullOrEmpty(invoice.FileType) && invoice.FileType.Equals("pdf", StringComparison.InvariantCultureIgnoreCase)
                                 && !addedNewPhoto && Util.IsStoragePermissionGranted(this))
            {
                // Offline, the local copy of the PDF is used as it stands.
                if (ViewModel.Current.IsOnline())
                {
                    await ViewModel.Current.DownloadInvoiceImageFromServerNonBackground(invoice, isPDF: true);
                }

                RunOnUiThread(async () =>
                {
                    // A bitmap already stored for this invoice is used in preference to rendering
                    // the PDF again.
                    var bitmap = await GetBitmapFromInvoiceId(invoice.Id);
                    if (bitmap == null)
                    {
                        // The rendered bitmap is disposed at the end of the using block, after it
                        // is shown and copied to the temporary file.
                        using (var bitmapFromPdf = ImageTools.GetBitmapFromPdf(ImageTools.GetInvoicePdfPath(invoice.Id, this, isIcon: true)))
                        {
                            SetBitmapToLayout(bitmapFromPdf);
                            //On a besoin de copier l'image du PDF dans un fichier temporaire sinon on obtient une exception
                            //quand on quitte la page du formulaire
                            ImageTools.CreateTempPicture(tempImagePath, bitmapFromPdf, this);
                        }
                    }
                    else
                    {
                        ImageTools.CreateTempPicture(tempImagePath, bitmap, this);
                    }
                });
            }
        }

        private void DisableExchangeValueAndRateInInvoiceFormIfNeeded(Tuple<bool?, string, string> tuple) 
        {
            // The conversion fields are locked when the total matches the linked transactions and
            // currency rules allow it.
            var disablingFields = ViewModel.Current.IsTotalMatchingFromTransactionAndCanUpdateValueInCurrency(tuple, GetInvoiceTotalValue(), SelectedCurrency, selectedTransactions);

            if (disablingFields)
            {
                viewConversion.DisableElements(disablingFields);
            }
            else
            {
                // Otherwise the conversion cell is enabled or disabled by whether the currency
                // allows editing the converted value.
                DisableConversionCell(!ViewModel.Current.CanUpdateValueInCurrency(SelectedCurrency));
            }

            // The click listener is set only while the fields are locked, so a tap explains why
            // they cannot be edited.
            viewConversion.SetOnClickListener(disablingFields ? this : null);
        }

        public void OnClick(View v)
        {
            if(v.Id == viewConversion.Id)
            {
                ViewModel.Current.Device.ShowMessage(string.Empty, ViewModel.Current.Localization.GetLocalizedString("invoice.form.conversion"), this);
            }
        }

        private void FillTransationsLayoutIfNeeded(Guid invoiceId)
        {
            if (viewTransactions.Visibility == ViewStates.Visible && invoiceId != Guid.Empty)
            {
                selectedTransactions = ViewModel.Current.GetSelectedTransactions(ViewModel.SelectedTransactionsFromXamlForms, ViewModel.Current.GetInvoiceTransactions(invoiceId), selectedTransactions);
                txtNbTransaction.Text = ViewModel.Current.TransactionsCountStr(selectedTransactions);
            }
        }

        private void DisableInvoiceFormIfSubscription(Invoice invoice)
        {
            // Subscription items open read-only; the category stays visible in both cases.
            if (invoice != null && invoice.ExtendedInvoice != null && invoice.ExtendedInvoice.IsSubscriptionUseType())
            {
                categoryLayout.Visibility = ViewStates.Visible;
                SetReadOnlyMode(true);
                readOnlyIndicator.Enabled = true;

            }
            else
            {
                categoryLayout.Visibility = ViewStates.Visible;;
            }
        }

        private void PrepareFormForPerdiemIfNeeded(Invoice invoice)
        {
            if (invoice != null && invoice.ExtendedInvoice != null && invoice.ExtendedInvoice.IsPerDiem)
            {
                //Reset exchange rate element type
                ViewModel.Current.SetExchangeRateElementType(ExchangeRateElementType.Perdiem);

                // The category spinner is narrowed to the per diem category; if none exists, the
                // spinner and selection are left unchanged.
                Category perdiemCategory = ViewModel.Current.Categories.FirstOrDefault(c => c.IsPerDiem());

                if (perdiemCategory != null)
                {
                    context.UIContext.SpinnerCategory.RefreshData(new System.Collections.Generic.List<Category>() { perdiemCategory });
                    context.SelectedCategory = perdiemCategory;
                }

                perdiemDetailsLayout.Visibility = ViewStates.Visible;

                // Amount, category and country are locked because a per diem item takes them from
                // its allowance.
                categoryLayout.DisableElements(true);
                viewValue.DisableElements(true);
                viewCountry.DisableElements(true);
                viewTva.Visibility = ViewStates.Gone;
                layoutValueToReimburse.Visibility = ViewStates.Gone;
                viewConvertedValueToReimburse.Visibility = ViewStates.Gone;
                rateLayout.Visibility = ViewStates.Gone;
                ShowOrHideVatFreeAmount(true);
                viewMerchantName.Visibility = ViewStates.Gone;
                viewMerchantVatNumber.Visibility = ViewStates.Gone;
                editTextMerchantZipCode.Visibility = ViewStates.Gone;
                editTextMerchantCity.Visibility = ViewStates.Gone;
                editTextMerchantAddress.Visibility = ViewStates.Gone;
                viewTips.Visibility = ViewStates.Gone;
                showHideVatFreeAmount.Visibility = ViewStates.Gone;
                detailsElements.Visibility = ViewStates.Gone;
                vatFreeAmountContainer.Visibility = ViewStates.Gone;
                viewCity.Visibility = ViewStates.Gone;
            }

        }

        private void DisablePaymentInstrumentFieldIfNeeded(Invoice invoice)
        {
            if (invoice != null)
            {
                // Items synced from an advance keep their linked payment instrument locked;
                // without a linked one the field stays editable.
                if (invoice.Source == NoteDeFraisPortable.Model.InvoiceSource.SynchroFromAdvance)
                {
                    if (invoice.PaymentInstrument_Id != null)
                    {
                        viewPaymentInstrument.DisableElements(true);
                    }
                }
            }
        }

        public void EnableOrDisableTotalToReimburseLayout(RulesResult rulesResult, Invoice invoice)
        {
            // The flag is kept so other code can tell whether the user may edit the amount to
            // reimburse.
            valueToReimburseFieldEnabled = ViewModel.Current.IsTotalToReimburseEnabled(rulesResult, invoice);
            editTextValueToReimburse.Enabled = valueToReimburseFieldEnabled;
        }

        void InitCreditView(bool isCredit)
        {
            var classicInputType = Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberFlagDecimal;
            // The signed flag lets the amount fields accept a minus sign, which credits need.
            var inputType = isCredit ? classicInputType | Android.Text.InputTypes.NumberFlagSigned : classicInputType;

            // For a credit the current check is kept; otherwise "no" is checked.
            radioGroupIsCredit.Check(isCredit ? radioGroupIsCredit.CheckedRadioButtonId : isCreditNo.Id);
            viewIsCredit.Visibility = isCredit ? ViewStates.Visible : ViewStates.Gone;

            foreach (var textField in listTextFieldToUpdate)
            {
                textField.InputType = inputType;
            }

            // Fields are refreshed after their input types change, so their content follows the
            // credit state.
            OnIsCreditChanged(isFromRadioButton: true);
        }

#if false // repeat: the fuller Current_ModelChanged is in AddInvoiceActivity.ModelEvents.cs
        async void Current_ModelChanged()
        {
            // Refreshes apply only while this page watches the model and the selection is an item.
            if (watchingModel && ViewModel.Current.SelectedModelType == SelectedModelTypeEnum.Item)
            {
                var invoiceFromDb = ViewModel.Current.GetSelectedItem<Invoice>() as Invoice;
                if (invoiceFromDb != null)
                {
                    await RefreshItem(invoiceFromDb);
                }
            }
        }
#endif

        private async Task RefreshItem(Invoice invoiceFromDb)
        {
            // The item is replaced before the form is refilled so every later step reads the fresh
            // invoice.
            item = invoiceFromDb;

            await GetItemAndFillForm(invoiceFromDb.Id);

            await InitLocalItem(true);

            DoOnStart(invoiceFromDb);
        }


#if false // repeat: the fuller Current_ItemProcessingStateChanged is in AddInvoiceActivity.ModelEvents.cs
        public async void Current_ItemProcessingStateChanged()
        {
            if (watchingModel && ViewModel.Current.SelectedModelType == SelectedModelTypeEnum.Item)
            {
                var invoiceFromDb = ViewModel.Current.GetSelectedItem<Invoice>() as Invoice;
                if (invoiceFromDb != null)
                {
                    // Only the invoice whose payment OCR just finished refreshes the form; other
                    // model changes are ignored.
                    if (invoiceFromDb.Id == ViewModel.Current.InvoiceFromProcessingPaymentOcr)
                    {
                        this.RunOnUiThread(async () =>
                        {
                            // On récupère les valeurs OCR à jour depuis la base de données
                            var invoice = await ViewModel.Current.GetInvoiceFromDbWithFieldUpdateAsync(
                                invoiceFromDb,
                                null,
                                invoiceFromDb.SelectedOcrFieldIdToEdit,
                                GetInvoiceTotalValue());

                            // ValueToCheck holds the raw OCR value, so each field can compare it
                            // with what ends up in the form.
                            if (context.UIContext.TextFieldOCR.ContainsKey("IssueDate"))
                                context.UIContext.TextFieldOCR["IssueDate"].ValueToCheck = invoice.InvoiceDate; // Valeur brute venant de OCR
                            if (context.UIContext.TextFieldOCR.ContainsKey("TotalAmountExcludingTax"))
                                context.UIContext.TextFieldOCR["TotalAmountExcludingTax"].ValueToCheck = invoice.InvoiceValue == null ? string.Empty : ViewModel.Current.TryProcessDecimalToString(invoice.InvoiceValue.Value, null); // Valeur brute venant de OCR
                            if (context.UIContext.TextFieldOCR.ContainsKey("nomComplet"))
                                context.UIContext.TextFieldOCR["nomComplet"].ValueToCheck = invoice.MerchantName; // Valeur brute venant de OCR
                            if (context.UIContext.TextFieldOCR.ContainsKey("Country"))
                                context.UIContext.TextFieldOCR["Country"].ValueToCheck = invoice.MerchantCity; // Valeur brute venant de OCR
                            if (context.UIContext.TextFieldOCR.ContainsKey("TotalVatAmount"))
                                context.UIContext.TextFieldOCR["TotalVatAmount"].ValueToCheck = invoice.VAT == null ? string.Empty : ViewModel.Current.TryProcessDecimalToString(invoice.VAT.Value, null); // Valeur brute venant de OCR
                            if (context.UIContext.TextFieldOCR.ContainsKey(nameof(Invoice.InvoiceMerchantVatNumber)))
                                context.UIContext.TextFieldOCR[nameof(Invoice.InvoiceMerchantVatNumber)].ValueToCheck = invoice.InvoiceMerchantVatNumber; // Valeur brute venant de OCR
                            if (context.UIContext.TextFieldOCR.ContainsKey("ZipCode"))
                                context.UIContext.TextFieldOCR["ZipCode"].ValueToCheck = invoice.MerchantZipCode; // Valeur brute venant de OCR
                            if (context.UIContext.TextFieldOCR.ContainsKey("MerchantAddress1"))
                                context.UIContext.TextFieldOCR["MerchantAddress1"].ValueToCheck = invoice.MerchantAddress1; // Valeur brute venant de OCR
                            if (context.UIContext.TextFieldOCR.ContainsKey("PaymentMethod"))
                                context.UIContext.TextFieldOCR["PaymentMethod"].ValueToCheck = invoice.PaymentMethod; // Valeur brute venant de OCR
                            if (context.UIContext.TextFieldOCR.ContainsKey("ReceiptReportedCurrency"))
                                context.UIContext.TextFieldOCR["ReceiptReportedCurrency"].ValueToCheck = invoice.UserEnteredCurrencyCode;
                            if (context.UIContext.TextFieldOCR.ContainsKey("ReceiptReportedAmount"))
                                context.UIContext.TextFieldOCR["ReceiptReportedAmount"].ValueToCheck = invoice.UserEnteredInvoiceValue.ToString();

                            // The VAT groups follow the merchant country; only the first group
                            // fills the single VAT fields below.
                            var vatValues = (invoice as IInvoiceBaseWithoutRawData, ViewModel.Current.Countries).GetOptionalGroupHeaderValuesByCountry().values.Select(itemVat => itemVat.Value);

                            var formLayout = context.UIContext.FormLayout;
                            var containsTvaComponent = formLayout.ContainsItemId(PredefinedFields.TvaComponent.FixedId);

                            var vatValueFillForm = string.Empty;

                            // With a VAT component on the form, the VAT number is not filled from
                            // the tax sum.
                            if (!containsTvaComponent)
                            {
                                vatValueFillForm = vatValues.Select(vatValue => vatValue.TaxSum).FirstOrDefault().ToString();
                            }

                            var totalVatExcludingValue = vatValues.Select(vatValue => vatValue.TotalAmountExcludingTaxWithCreditSign).FirstOrDefault();

                            var vatRateValueFillForm = string.Empty;

                            var tva = PercitageTypeCalculatorFactory.CreatePercentageTypeCalculatorforCountry(SelectedCountryCode);
                            // The rate is computed only for taxable countries and a positive base,
                            // so the division has a non-zero divisor.
                            if (tva.IsTaxable && totalVatExcludingValue > 0)
                            {
                                // The rate is a whole percent, for example tax 2.00 on 10.00
                                // excluding tax gives round(0.2 * 100) = 20.
                                vatRateValueFillForm = vatValues.Select(vatValue => (int)Math.Round((vatValue.TaxSum / vatValue.TotalAmountExcludingTaxWithCreditSign) * 100)).FirstOrDefault().ToString();
                            }

                            await DoOnFillForm(new InvoiceOCROperation()
                            {
                                Date = invoice.InvoiceDate == default(DateTime) ? string.Empty : ViewModel.Current.TryProcessTimeToString(invoice.InvoiceDate, Bratera.Service.Common.Helpers.DateHelper.DefaultDateFormat),
                                Amount = invoice.InvoiceValue == null ? string.Empty : ViewModel.Current.TryProcessDecimalToString(invoice.InvoiceValue.Value, null, false),
                                InvoiceCurrency = invoice.InvoiceCurrencyCode,
                                Category = ocrCategory,
                                Country = ViewModel.Current.Countries.FirstOrDefault(c => c.Code == invoice.MerchantCountry)?.Name, // Fill with full name country
                                LstCurrency = ViewModel.Current.Currencies,
                                MerchantCity = invoice.MerchantCity,
                                MerchantName = invoice.MerchantName,
                                MerchantZipCode = invoice.MerchantZipCode,
                                MerchantAddress = invoice.MerchantAddress1,
                                MerchantVatNumber = invoice.InvoiceMerchantVatNumber ?? vatValueFillForm,
                                PaymentMethod = invoice.PaymentMethod,
                                VATrate = vatRateValueFillForm,
                                VATvalue = invoice.VAT == null ? string.Empty : ViewModel.Current.TryProcessDecimalToString(invoice.VAT.Value, null),
                                Reference = invoice.MerchantReferenceNumber,
                                ValueToReimburse = invoice.ValueToReimburse == null ? string.Empty : ViewModel.Current.TryProcessDecimalToString(invoice.ValueToReimburse.Value, null, false),
                                EquipmentName = invoice.EquipmentName,
                                InvoiceValueExcludingTaxOrTotalValueExcludingTax = totalVatExcludingValue.ToString(),
                            });
                        });
                    }
                }
            }
        }
#endif

        protected override void OnDestroy()
        {
            var invoice = item as Invoice;

            // The photo flag is cleared so a later form instance does not treat the photo as newly
            // added.
            addedNewPhoto = false;

            ViewModel.Current.ResetNavigationCollections();
            ViewModel.Current.ClearExchangeRateElementType();


            // The OCR handler was attached only for invoices in payment OCR, so it is detached
            // under the same condition.
            if (invoice != null && invoice.Id.IsInvoiceInPaymentOcr(out _))
            {
                ViewModel.Current.ModelChanged -= Current_ItemProcessingStateChanged;
            }

            if (watchingModel)
            {
                ViewModel.Current.ModelChanged -= Current_ModelChanged;
            }

            // The copied invoice picture, when present, is deleted along with the preview file.
            var filesToDelete = InvoiceTempPicture != null
                ? new[] { tempImagePath, InvoiceTempPicture.Path }
                : new[] { tempImagePath };

            filesToDelete.DeleteTempFiles();

            base.OnDestroy();
        }

        public void DisableConversionCell(bool isConversionCellDisabled)
        {
            editTextConversion.Enabled = !isConversionCellDisabled;
            editTextConversionRate.Enabled = !isConversionCellDisabled;
        }

        protected override void OnPause()
        {
            // Handlers are detached on pause and attached again on resume, so a pause/resume pair
            // never adds a second handler.
            if (addSubValueButton != null)
                addSubValueButton.Click -= ShowAndAddSubValue;

            for (int i = 0; i < listBtnDeleteRatView.Count();i++)
            {
                listBtnDeleteRatView[i].Click -= HideAndDeleteSubValue;
            }
            base.OnPause();
        }

        protected override void OnResume()
        {
            base.OnResume();

            if (addSubValueButton != null)
                addSubValueButton.Click += ShowAndAddSubValue;

            for (int i = 0; i < listBtnDeleteRatView.Count(); i++)
            {
                listBtnDeleteRatView[i].Click += HideAndDeleteSubValue;
                // Each delete button's Tag holds its position in the list, set again on every
                // resume.
                listBtnDeleteRatView[i].Tag = i;


            }
        }
    }
}
