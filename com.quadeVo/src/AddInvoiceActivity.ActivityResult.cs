/*
 * Handles the invoice form's start-up and its results from other screens. On start it loads the
 * item, logs tracking events and, if the invoice is waiting on payment OCR or not ready,
 * subscribes to model-change events before showing the form. OnActivityResult branches on the
 * request code. A picked PDF or photo is checked and displayed, and if the invoice has
 * transactions it is also sent to OCR and upload before a sync. The project, per-diem and guest
 * pickers update the shared context and form fields. OnDateSet stores the chosen date, then
 * refreshes custom fields, currency and the rule notice, and clears the project if the date is not
 * eligible.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using com.quadeVo.Image;
using Bratera.Device;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Helpers;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.DB;
using NoteDeFraisPortable.Model.PerDiem;

namespace com.quadeVo
{
	public partial class AddInvoiceActivity : FormulaireAjout.NewItemApplicationPage, View.IOnClickListener
	{
		protected override async void OnStart()
		{
			base.OnStart();

			// Must finish first, because item and context, which every later line reads, are set
			// up here.
			await this.InitLocalItem(true);

			ViewModel.Current.Device.AppCenterTrackEvent("AddInvoiceActivity.OnStart", new Dictionary<string, string> { { "invoiceId", item?.Id.ToString() } });

			if (context.IsNewItem)
			{
				ViewModel.Current.Device.AppCenterTrackEvent("Invoice.Add.Manual.Start");
			}

			CustomFieldHelpers.SetReadOnlyBillableCheckBox(context.SelectedProject, context.UIContext.BillableCheckBox);

			var invoice = item as Invoice;

			// Subscribes to processing-state updates only while this invoice is in payment OCR.
			if (InvoicesHelpersExtenstions.IsInvoiceInPaymentOcr(invoice.Id, out var state))
			{
				ViewModel.Current.ModelChanged += Current_ItemProcessingStateChanged;
			}
			if (ViewModel.IsInvoiceNotReady(invoice))
			{
				// watchingModel records whether this start attached Current_ModelChanged.
				watchingModel = true;
				ViewModel.Current.ModelChanged += Current_ModelChanged;
			}
			else watchingModel = false;

			await DisplayForm(invoice);
			// The form is displayed before DoOnStart runs, so DoOnStart sees the filled form.
			await DoOnStart(invoice);
		}

		protected override async void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
		{
			if (item is Invoice invoice)
			{
				if (requestCode == (int)RequestCode.PickInvoicePhoto && resultCode == Result.Ok)
				{
					// GPS data is read once here and reused for both the PDF data save and the
					// upload queue.
					var gpsData = BaseActivity.GetGpsDataFromLocation(BaseActivity.Location);

					// The PickedFileUrl extra marks a PDF pick; otherwise the photo is already at
					// InvoiceTempPicture.Path.
					if (data.HasExtra("PickedFileUrl"))
					{
						if (!string.IsNullOrEmpty(data.GetStringExtra("PickedFileUrl")))
						{
							// An empty extra keeps whatever filePdfPath held before.
							filePdfPath = data.GetStringExtra("PickedFileUrl");
						}

						string error = string.Empty;

						if (string.IsNullOrEmpty(filePdfPath))
						{
							error = "file.isCorrupted.error";
						}
						else
						{
							using (var javaFile = new Java.IO.File(filePdfPath))
							{
								// The size check comes first, so an oversized file is never passed
								// to the extension and header check.
								if (Convert.ToUInt64(javaFile.Length()).IsMaxSizeExceeded(4000))
								{
									error = "invoice.Ocr.pdfSizeError";
								}
							}

							if (string.IsNullOrEmpty(error))
							{
								error = await ViewModel.Current.CheckPdfFileExtensionAndHeader(filePdfPath);
							}
						}

						if (!string.IsNullOrEmpty(error))
						{
							// On any error the dialog's callback closes the activity.
							ImageTools.ShowPdfError(this, error, (c, e) => Finish());
						}
						else
						{
							addedNewPhoto = true;
							addedPhotoFileType = "pdf";

							// The PDF is copied to the temp picture path, and its rendered bitmap
							// is shown and also saved to tempImagePath.
							ImageTools.CreateTempPdf(filePdfPath, InvoiceTempPicture.Path, this, null);

							using (var bitmap = ImageTools.GetBitmapFromPdf(filePdfPath))
							{
								SetBitmapToLayout(bitmap);
								ImageTools.CreateTempPicture(tempImagePath, bitmap, this);
							}
						}
					}
					else
					{
						if (data.HasExtra("InvoicePhotoSource"))
						{
							// An unparsable source leaves the previous photoSource unchanged.
							if (Enum.TryParse<PhotoSource>(data.GetStringExtra("InvoicePhotoSource"), out var photoSource))
							{
								this.photoSource = photoSource;
							}
						}

						addedNewPhoto = true;
						addedPhotoFileType = "jpg";
						using (var bitmap = ImageTools.GetBitmapFromStream(InvoiceTempPicture.Path))
						{
							SetBitmapToLayout(bitmap);
						}						
					}

					var transactions = ViewModel.Current.GetInvoiceTransactions(invoice.Id);

					// OCR, upload and sync run only when a new file was accepted and the invoice
					// already has transactions.
					if (addedNewPhoto && !transactions.IsNullOrEmpty())
					{
						ViewModel.Current.UpdateInvoiceReceiptFields(RunOnUiThread, invoice.Id, addedNewPhoto, addedPhotoFileType, this.photoSource);

						if (!string.IsNullOrEmpty(filePdfPath) && addedPhotoFileType.Equals("pdf"))
						{
							await ImageTools.SaveDataFromPdfFile(isFastScan: false, filePdfPath, this, invoice: invoice, gpsData: gpsData);
						}

						await ProcessActivityResultWithImages((int)RequestCode.PickInvoicePhoto, Result.Ok, null, this, SetImage);

						ViewModel.Current.QueueImageForUpload(invoice.Id, gpsData, true);

						paymentOcrContext = true;

						// The state is set to Waiting and the handler attached before the form is
						// filled, so later state changes reach the form.
						ViewModel.Current.UpdateInvoicePaymentOcrState(invoice.Id, PaymentOcrReceiptState.Waiting);

						ViewModel.Current.ModelChanged += Current_ItemProcessingStateChanged;

						await FillOrUpdateFormWithOcrFields(invoice);

						await ViewModel.Current.Sync(RunOnUiThread, this);
					}

					gpsData = null;
				}
				else if (requestCode == (int)RequestCode.PickProject)
				{
					context.SelectedProject = ViewModel.SelectedProjectFromXamlForms;
					// A null project from the picker means the user cleared it, so the reset flag
					// is set.
					shouldResetProject = context.SelectedProject == null;

					CustomFieldHelpers.SetBillableInvoiceOnProjectChanges(context);
					// Custom fields are recomputed for the new project, and the callback writes
					// the resulting values dictionary back onto the invoice.
					CustomFieldHelpers.SetCustomFields(invoice, context, null, (s, c, b) => invoice.CustomFieldsValuesDic = c);

					// Mettre à jour les champs personnalisés
					CustomFieldHelpers.RefreshCategorySpinner(invoice, context);

					ShowOrHideReimbursementRates(invoice);
				}
				else if (requestCode == (int)RequestCode.SelectPerdiem)
				{
					// retour du sélecteur de forfaits
					if (data == null) return;

					// Sauvegarde des données du forfait choisi par l'utilisateur : d'abord l'objet PerdiemExpenses complet serializé
					if (data.HasExtra("KeyPerdiemExpenses"))
					{
						// If JSON deserialisation gives null, the earlier perDiemExpenses is kept.
						var perDiemExpensesSaved = SerializationHelpers.FromSerializedString<PerDiemExpenses>(data.GetStringExtra("KeyPerdiemExpenses"), SerializationType.Json);

						if (perDiemExpensesSaved != null)
							perDiemExpenses = perDiemExpensesSaved;
					}

					// On met à jour aussi les champs Value et ValueToReimburse 
					if (!data.HasExtra("KeyPerdiemValue")) return;
					var currentInvoiceValue = data.GetStringExtra("KeyPerdiemValue");
					// The per-diem value fills both the amount and the amount to reimburse, then
					// ConvertCurrencyAndDisplay(false) converts it.
					editTextInvoiceValue.Text = currentInvoiceValue;
					editTextValueToReimburse.Text = currentInvoiceValue;

					// On convertit en currency par défaut
					await ConvertCurrencyAndDisplay(false);
				}
				else if (requestCode == Constants.PerdiemWebViewRequestCode)
				{
					// After the forced sync, the item is flagged if any of its attachments was
					// modified; ContinueWith runs this even if the sync task faulted.
					await SyncData(forceSync:true).ContinueWith(
						_ => item.AttachmentsNeedUploading = ViewModel.Current.Attachments.Any(a => a.ItemId == item.Id && a.WasModified)
					);
				}
				else if (requestCode == (int)RequestCode.ItemizedGuests)
				{
					// The indicator changes only when OCR found a non-zero guest count and company
					// settings enable guest detection; it is visible exactly when guests are
					// selected.
					if (invoice.OcrGuestsNumber != null && invoice.OcrGuestsNumber != 0 &&
						SettingsHelpers.HasGuestsDetection(ViewModel.Current.CompanySettings))
					{
						if (selectedGuests.IsNullOrEmpty())
							hasGuestsIndicator.Visibility = ViewStates.Gone;
						else
							hasGuestsIndicator.Visibility = ViewStates.Visible;
					}
				}
			}
		}

		private async void OnDateSet(object sender, DatePickerDialog.DateSetEventArgs e)
		{
			// The picked day is stored as a one-element array of a date-only local DateTime.
			context.SelectedDates = new DateTime?[] { DateTime.SpecifyKind(e.Date.Date, DateTimeKind.Local) };
			if (context.SelectedDates.SingleOrDefault() != null)
			{
				pickDate.Text = context.SelectedDates?.SingleOrDefault()?.ToLocalizedShortDateString();
			}

			var invoice = item as Invoice;

			// Met à jour les champs personnalisés
			CustomFieldHelpers.SetCustomFields(invoice, context, null, (s, c, b) => invoice.CustomFieldsValuesDic = c);

			// Cleared before the currency conversion runs for the new date.
			isExchangeRateDifferentFromDefault = false;

			// Convertit la devise si besoin
			await ConvertCurrencyAndDisplay(isDateChanging: true);
			decimal invoiceValue = 0;
			ViewModel.Current.TryParseDecimal(editTextInvoiceValue.Text, out invoiceValue);
			// Whether the amount is zero is passed to the rule notification.
			var invoiceValueIsZero = invoiceValue == 0;

			ShowHideRuleNotification(invoice, context.SelectedSpinnerCustomFieldValuesDic, invoiceValueIsZero);

			// Si le projet est REQ, on contrôle la date
			await SetUpProjectAndRefreshCustomFieldsValues(null);
			if (context.UIContext.EditTextProject.IsVisible)
			{
				var selectedProject = context.SelectedProject;
				// Single is safe here because SelectedDates was just set to one element.
				var selectedDate = new[] { context.SelectedDates?.Single() };

				// An ineligible date clears the project and shows the localized "none" label.
				if (ViewModel.IsSelectedDateNotEligible(selectedProject, selectedDate))
				{
					context.SelectedProject = null;
					context.UIContext.EditTextProject.Text = ViewModel.Current.Localization.GetLocalizedString("invoice.form.noneProject");
				}
			}
		}
	}
}
