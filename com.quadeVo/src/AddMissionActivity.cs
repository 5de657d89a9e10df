/*
 * Runs the Android screen for creating or editing a mission, showing the invoices attached to it
 * and attaching existing or new invoices, mileage entries and photos. OnCreate inflates the layout
 * and builds both invoice dialogs through InitializeWidget. OnStart awaits the base InitLocalItem
 * and reads the loaded item as the mission; GetItemAndFillForm and GetNewItem supply that item and
 * build the MissionMobileHelpers that binds the form widgets to it. OnResume and OnPause attach
 * and detach the click handlers in pairs, and saving goes through TryProcessForm to the helper.
 * The static FormatSelectorPage.ResponseUrl and ViewModel.MissionAttachedFilesCount carry state
 * between this screen and others.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using com.quadevo;
using com.quadeVo.FormulaireAjout;
using com.quadeVo.CustomCamera.ImageCropper;
using com.quadevo.bratera.CustomWidget;
using Bratera.Device;
using Bratera.Mobile;
using NDF = NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.DB;
using XamlForms;
using DialogFragment = AndroidX.Fragment.App.DialogFragment;
using Bratera.Foundations.Globalization;
using NoteDeFraisPortable.Model;
using Android.Views;
using static NoteDeFraisPortable.Model.ViewModel;
using AlertDialog = Android.App.AlertDialog;
using File = System.IO.File;
using Bratera.Foundations.ExchangeRates;
using Bratera.Service.Common;

namespace com.quadeVo
{
    [Activity(Theme = "@style/AppTheme.Bratera", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, LaunchMode = Android.Content.PM.LaunchMode.SingleTop)]
	public class AddMissionActivity : NewItemApplicationPage
	{
		/// <summary>
		/// Form inputs wrapped by CreateMissionMobileHelper, which reads and writes the mission
		/// through them; all are looked up in InitializeWidget.
		/// </summary>
		EditText editTextName;
		EditText editTextDescription;
		EditText editTextBudget;
		EditText tagsTextBox;
		TextView lblCurrency;
		TextView lblTotal;
		TextView lblTotalToReimburse;
		TextView lblTotalField;
		TextView lblTotalToReimburseField;
		TextView lblTitle;
		/// <summary>
		/// listInvoice sits in invoicesDialog and shows invoices already in the mission;
		/// invoicesWeCanAddListView sits in addInvoiceDialog and shows assignable invoices that the
		/// user checks.
		/// </summary>
		ListView listInvoice;
		ListView invoicesWeCanAddListView;
		Button addInvoiceToMission;
		Button showInvoicesButton;
		/// <summary>
		/// Icons of addInvoiceDialog; the terminate and cancel icons swap visibility depending on
		/// whether any invoice is checked.
		/// </summary>
		ImageView addNewInvoiceToMissionButton, addNewPictureToMissionButton, addNewMileageToMissionButton,
				  terminateAddInvoicesButton, cancelAddInvoicesButton, cancelInvoicesViewButton;
		/// <summary>
		/// Assigned only in CreateMissionMobileHelper, so it exists once the base page has obtained
		/// the item through GetItemAndFillForm or GetNewItem.
		/// </summary>
		MissionMobileHelpers missionMobileHepler;
		/// <summary>
		/// Set by GetItemAndFillForm for a saved mission and set again in OnStart from the loaded
		/// item.
		/// </summary>
		Mission mission;
        Dialog invoicesDialog, addInvoiceDialog;
        ExpandableTextView viewIndicator;
        TextView txtState;
        TableRow tableRowBudget;
        LinearLayout toReimburseView, totalView, tagsInputView;
        ViewGroup rootLayout;
        Android.Graphics.Color stateColor;
        /// <summary>
        /// Passed as the expansion state whenever the state banner is shown; it starts collapsed.
        /// </summary>
        bool viewIndicatorExpanded = false;

        /// <summary>
        /// The base page receives the localization key of the screen title.
        /// </summary>
        public AddMissionActivity() : base("mission.form.title")
        {
        }

        protected override void ApplyThemeOnChildrenViews(CompanyTheme companyTheme)
        {
            // The null check covers calls made before OnCreate has assigned rootLayout.
            rootLayout?.SetFontAndApplyTheme(this);
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // When the base page asks for an application restart, nothing is inflated and no
            // widget is looked up.
            if (this.shouldRestartApplication)
            {
                return;
            }
            SetContentView(Resource.Layout.Mission);
            InitializeWidget();
            // The first child of the content frame is the root of the Mission layout, so
            // localization and theming reach every view below it.
            rootLayout = (ViewGroup)((ViewGroup)this.FindViewById(Android.Resource.Id.Content)).GetChildAt(0);
            rootLayout.LocalizeEditText();
            rootLayout.LocalizeTextViews();
            rootLayout.SetFontAndApplyTheme(this);
        }

        protected async override void OnStart()
        {
			base.OnStart();
			await InitLocalItem(false, false);
			// From here on the mission field matches the item held by the base page.
			mission = item as Mission;
			ViewModel.Current.Device.AppCenterTrackEvent("AddMissionActivity.OnStart", new Dictionary<string, string>() { { "missionId", mission?.Id.ToString() } });
			ExtendedMission extendedMission = mission.ExtendedMission;
			// Rebuilds the options menu now that the item is loaded.
			InvalidateOptionsMenu();
			RefreshInvoicesDialogTitle();
			// The invoice lists, filled form, state label and banner apply only to a saved
			// mission.
			if (!context.IsNewItem)
			{
				ReloadInvoiceList();
				ReloadInvoiceListWeCanAdd();
				missionMobileHepler.FillMissionForm();
                var style = extendedMission.StateStyle;
				// Read-only takes priority: the banner explains why and the form is locked, and
				// the rejection message is shown only for an editable rejected mission with a
				// non-empty message.
				if (item.IsReadOnly)
				{
                    viewIndicator.DetailsText = ViewModel.Current.GetWhyItemIsReadOnly(extendedMission);
                    ShowHideViewIndicator(viewIndicator, viewIndicatorExpanded, true);
					SetReadOnlyMode(item.IsReadOnly);
                }
				else if (mission.State == MissionState.Rejected)
				{
                    string rejectionMessage = ViewModel.Current.GetRejectionMesage(mission);
                    if (!string.IsNullOrEmpty(rejectionMessage))
                    {
                        viewIndicator.TitleText = ViewModel.Current.Localization.GetLocalizedString("mission.form.rejectionMessage");
                        viewIndicator.SetBackgroundColor(stateColor);
                        viewIndicator.DetailsText = rejectionMessage;
                        ShowHideViewIndicator(viewIndicator, viewIndicatorExpanded, true);
                    }
                }
                txtState.Visibility = ViewStates.Visible;
                txtState.Text = mission.ExtendedMission.StateStr;
                txtState.SetStateColor(style);
			}
			showInvoicesButton.Enabled = true;
			// Removed again in OnPause, so the list reloads on model changes only while the screen
			// is in the foreground.
			ViewModel.Current.ModelChanged += ReloadInvoiceList;
			var device = ViewModel.Current.Device;
			device.ShowUserExperiencePopUp("FirstMission", null, null, this);
			showInvoicesButton.Enabled = true;
            // The budget row and the tags section are hidden unless the configuration enables
            // them.
            tableRowBudget.Visibility = ViewModel.Current.MissionHasBudgetField() ? ViewStates.Visible : ViewStates.Gone;
			tagsInputView.Visibility = missionMobileHepler.MissionHasTags() ? ViewStates.Visible : ViewStates.Gone;
			SetAttachedFilesCount(mission);
        }

		/// <summary>
		/// The dialog title shows the invoice count text, and is set only for a saved mission.
		/// </summary>
		public void RefreshInvoicesDialogTitle()
		{
			if (!this.context.IsNewItem)
			{
				lblTitle.Text = mission.ExtendedMission.InvoicesCountStr;
			}
		}
		
		void showInvoicesButton_Click(object sender, EventArgs e)
		{
			// Rebuilding the adapter first makes the dialog show the mission's current invoices.
			ReloadInvoiceList();
			invoicesDialog.ShowSafe(this);
		}

		protected override void OnResume()
		{
			base.OnResume();
			// Each handler added here is removed in OnPause, so a click fires its handler once
			// however often the screen resumes.
			addInvoiceToMission.Click += addInvoiceToMission_Click;
			listInvoice.ItemClick += OnListItemClick;
			showInvoicesButton.Click += showInvoicesButton_Click;
			// On return from the format selector with an exported file, the export is processed
			// and the static response is cleared in the callback, so it is not handled again on
			// the next resume.
			if (!string.IsNullOrEmpty(FormatSelectorPage.ResponseUrl?.ResultFileUrl))
			{
				BaseActivity.ProcessActivityResultExportMission(this, item as Mission, () =>
				{
					FormatSelectorPage.ResponseUrl = null;
				});
			}
		}

		protected override void OnPause()
		{
			addInvoiceToMission.Click -= addInvoiceToMission_Click;
			showInvoicesButton.Click -= showInvoicesButton_Click;
			listInvoice.ItemClick -= OnListItemClick;
			// Clearing here keeps a stale export result from being picked up on a later resume.
			if (FormatSelectorPage.ResponseUrl != null)
			{
				FormatSelectorPage.ResponseUrl = null;
			}
			ViewModel.Current.ModelChanged -= ReloadInvoiceList;
			// With the cache cleared, SetAttachedFilesCount takes the count from the mission on
			// the next start.
			ViewModel.MissionAttachedFilesCount = null;
			base.OnPause();
		}
		/// <summary>
		/// Validation and saving are left to the helper; the extra flags of the base signature are
		/// not read here. Only a successful save of a new mission is tracked.
		/// </summary>
		protected async override Task<ValidationResult> TryProcessForm(bool editMode, bool shouldCheckDuplicatedInvoices, bool ignoreVATValidation = false, bool saveAndSubmitVehicule = false, bool ignoreCIFNIFValidation = false, bool missionOrderTripWarningAlertAccepted = false)
		{
			var validationResult = await this.missionMobileHepler.TryProcessFrom(RunOnUiThread, editMode, this);

			if (context.IsNewItem && validationResult.IsSuccess)
			{
				ViewModel.AppCenterTrackEvent("Mission.Add", new Dictionary<string, string>() { { "missionId", mission?.Id.ToString() }, { "QuickSend" , bool.FalseString } });
			}
			return validationResult;
		}

		void addInvoiceToMission_Click(object sender, EventArgs e)
		{
			addInvoiceDialog.ShowSafe(this);
		}

		/// <summary>
		/// Each reference is checked before use, then the adapter is rebuilt from the mission's
		/// sorted invoice list.
		/// </summary>
		void ReloadInvoiceList()
		{
            if (mission != null)
			{
				ExtendedMission em = this.mission.ExtendedMission;
				if (em != null)
				{
					if (listInvoice != null)
					{
						listInvoice.Adapter = new CustomAdapter<ExtendedInvoice>(this, new List<ExtendedInvoice>(em.GetSortedInvoiceList(false)), false);
					}
				}
			}
		}

		/// <summary>
		/// The adapter here gets true as its last argument, where listInvoice gets false; its
		/// checked items are what terminateAdd_Click reads. The empty-state label is shown when no
		/// invoice can be assigned.
		/// </summary>
		void ReloadInvoiceListWeCanAdd()
		{
			var invoiceToDisplay = new List<ExtendedInvoice>(ViewModel.Current.GetAssignableInvoices(mission, false));
			invoicesWeCanAddListView.Adapter = new CustomAdapter<ExtendedInvoice>(this, new List<ExtendedInvoice>(ViewModel.Current.GetAssignableInvoices(mission, false)), true);
			this.addInvoiceDialog.FindViewById(Resource.Id.no_invoice_to_add).Visibility = invoiceToDisplay.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
		}

        /// <summary>
        /// Has to run before the helper is built, since CreateMissionMobileHelper wraps the widgets
        /// found here; layoutAttachedFiles and txtAttachedFilesCount are inherited fields.
        /// </summary>
        void InitializeWidget()
		{
			editTextName = FindViewById<EditText>(Resource.Id.novo_tarefa_nomeTextView);
            editTextDescription = FindViewById<EditText>(Resource.Id.novo_tarefa_descricaoTextView);
			editTextBudget = FindViewById<EditText>(Resource.Id.novo_tarefa_budget);
			lblCurrency = FindViewById<TextView>(Resource.Id.projeto_moedaTextField);
			lblTotalField = FindViewById<TextView>(Resource.Id.lblTotalField);
			lblTotalToReimburseField = FindViewById<TextView>(Resource.Id.lblTotalToReimburseField);
			lblTotal = FindViewById<TextView>(Resource.Id.lblTotal);
            lblTotalToReimburse = FindViewById<TextView>(Resource.Id.lblTotalToReimburse);
            layoutAttachedFiles = FindViewById<LinearLayout>(Resource.Id.layout_attachedFIles);
            txtAttachedFilesCount = FindViewById<TextView>(Resource.Id.PJCount);
			showInvoicesButton = FindViewById<Button>(Resource.Id.buttonGoToInvoicesView);
			addInvoiceToMission = FindViewById<Button>(Resource.Id.addInvoiceToMission);
            toReimburseView = FindViewById<LinearLayout>(Resource.Id.to_reimburse_view);
            totalView = FindViewById<LinearLayout>(Resource.Id.total_view);

			invoicesDialog = new Dialog(this);
			invoicesDialog.Window.Attributes.Gravity = GravityFlags.Center;
			// Android requires a window feature to be requested before SetContentView, hence this
			// order.
			invoicesDialog.Window.RequestFeature(WindowFeatures.NoTitle);
			invoicesDialog.SetContentView(Resource.Layout.CustomInvoiceListDialogLayout);
			tagsTextBox = FindViewById<EditText>(Resource.Id.tagsTextBox);

			lblTitle = invoicesDialog.FindViewById<TextView>(Resource.Id.titreTextView);
			cancelInvoicesViewButton = invoicesDialog.FindViewById<ImageView>(Resource.Id.cancel_AddInvoicesButton);

			cancelInvoicesViewButton.Click += delegate(object s, EventArgs e)
			{
				invoicesDialog.Dismiss();
			};
			invoicesDialog.FitWhithScreenWidht();

			// This local rootLayout is the dialog's own root and shadows the field; it localizes
			// and themes only the dialog's views.
			ViewGroup rootLayout = (ViewGroup)((ViewGroup)invoicesDialog.FindViewById(Android.Resource.Id.Content)).GetChildAt(0);
			rootLayout.LocalizeTextViews();
			rootLayout.SetFontAndApplyTheme(this);
			invoicesDialog.Window.Attributes.WindowAnimations = Resource.Style.DialogAnimation;
			listInvoice = invoicesDialog.FindViewById<ListView>(Resource.Id.mylistInvoice);

			CreateAddInvoiceDialog();
            viewIndicator = FindViewById<ExpandableTextView>(Resource.Id.readOnlyMessage);
            viewIndicator.TitleText = ViewModel.Current.Localization.GetLocalizedString("mission.readOnly.title");
            txtState = FindViewById<TextView>(Resource.Id.statetxt);
            tableRowBudget = FindViewById<TableRow>(Resource.Id.novo_tarefa_budget_row);
            tagsInputView = FindViewById<LinearLayout>(Resource.Id.tags_input_view);
            
            // The type name string tells the attached files screen which kind of element the files
            // belong to.
            layoutAttachedFiles.Click += (a, b) => NavigateToAttachedFilesActivity("NoteDeFraisPortable.Model.Mission");
            ShowHideFields(ViewModel.Current.GetAttachedFilesFieldStateByElementType(NDF.ElementType.Mission), layoutAttachedFiles);
        }

		private void CreateMissionMobileHelper(Mission mission, bool isNewItem)
		{
			// Each Android widget is wrapped in an adapter the helper can drive; the total labels
			// are paired with their container views, and the form is filled at once from the given
			// mission.
			this.missionMobileHepler = new MissionMobileHelpers(ViewModel.Current
                                                                , mission
                                                                , new AndroidActionBar(ActionBar)
                                                                , new AndroidEditText(editTextName)
																, new AndroidEditText(editTextBudget)
																, new AndroidEditText(editTextDescription)
																, new AndroidEditText(tagsTextBox)
																, new AndroidTextView(lblTotal, totalView)
																, new AndroidTextView(lblTotalToReimburse, toReimburseView)
                                                                , new AndroidTextView(lblTotalField, totalView)
                                                                , new AndroidTextView(lblTotalToReimburseField, toReimburseView)
																, new AndroidTextView(lblCurrency)
																, new AndroidButton(addInvoiceToMission)
                                                                , new AndroidButton(showInvoicesButton)
                                                                , isNewItem);
			missionMobileHepler.FillMissionForm();
		}
		protected override Task<ABindableWithSyncStateAndReadOnly> GetItemAndFillForm(Guid id)
		{
			// Loads the saved mission by id; the helper is built with isNewItem false.
			this.mission = ViewModel.Current.GetMission(id);
			CreateMissionMobileHelper(this.mission, false);
			return Task.FromResult<ABindableWithSyncStateAndReadOnly>(this.mission);
		}
		
		protected override Task<ABindableWithSyncStateAndReadOnly> GetNewItem()
		{
			// A blank mission that is not yet saved; the helper is built with isNewItem true.
			Mission m = new Mission();
			CreateMissionMobileHelper(m, true);
			return Task.FromResult<ABindableWithSyncStateAndReadOnly>(m);
		}

		protected void OnListItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			// The clicked position indexes the adapter's Items. Mileage entries open the mileage
			// screen and others the invoice screen, both passing the entry id under "Guid",
			// whereas new entries from the add dialog pass "MISSION_ID".
			var adapter = (listInvoice.Adapter as CustomAdapter<ExtendedInvoice>);
			var listItem = adapter.Items[e.Position];
			Intent intent;

			if (listItem.IsMileage)
			{
				ViewModel.AppCenterTrackEvent("Mission.Update.Mileage.Clicked");
				intent = new Intent(this, typeof(com.quadevo.bratera.AddMileageActivity));
				intent.PutExtra("Guid", listItem.Id.ToString());
			}
			else
			{
				ViewModel.AppCenterTrackEvent("Mission.Update.invoice.Clicked");
				intent = new Intent(this, typeof(AddInvoiceActivity));
				intent.PutExtra("Guid", listItem.Id.ToString());
			}
            StartActivity(intent);
		}

		protected override void OpenExportedFormatList()
		{
			// The chosen export comes back through FormatSelectorPage.ResponseUrl, which OnResume
			// handles.
			ViewModel.NavigationService.NavigateTo("FormatSelector", this.item.Id);
		}

        protected override bool ShowReturnConfirmation()
        {
            // A confirmation is asked for only when the helper reports unsaved changes to the
            // mission.
            return missionMobileHepler.IsMissionModified();
        }

		/// <summary>
		/// Called once from InitializeWidget; builds the add dialog the same way as invoicesDialog
		/// and wires its icons.
		/// </summary>
		public void CreateAddInvoiceDialog()
		{
			addInvoiceDialog = new Dialog(this);
			addInvoiceDialog.Window.RequestFeature(WindowFeatures.NoTitle);
			addInvoiceDialog.SetContentView(Resource.Layout.CustomInvoiceAddDialogLayout);
			addInvoiceDialog.FitWhithScreenWidht();
			invoicesWeCanAddListView = addInvoiceDialog.FindViewById<ListView>(Resource.Id.listView_invoice_to_add);

			terminateAddInvoicesButton = addInvoiceDialog.FindViewById<ImageView>(Resource.Id.terminate_AddInvoicesButton);
			invoicesWeCanAddListView.ItemClick += invoicesToAddList_ItemClick;

			ViewGroup rootLayout = (ViewGroup)((ViewGroup)addInvoiceDialog.FindViewById(Android.Resource.Id.Content)).GetChildAt(0);
			rootLayout.LocalizeTextViews();
			rootLayout.SetFontAndApplyTheme(this);
			addInvoiceDialog.Window.Attributes.WindowAnimations = Resource.Style.DialogAnimation;
			addNewInvoiceToMissionButton = addInvoiceDialog.FindViewById<ImageView>(Resource.Id.addNewInvoiceToMission);
			addNewPictureToMissionButton = addInvoiceDialog.FindViewById<ImageView>(Resource.Id.addNewPictureToMission);
			addNewMileageToMissionButton = addInvoiceDialog.FindViewById<ImageView>(Resource.Id.addNewMileageToMission);
			cancelAddInvoicesButton = addInvoiceDialog.FindViewById<ImageView>(Resource.Id.cancel_AddInvoicesButton);
			SetAccessabilityLabels();
			cancelAddInvoicesButton.Click += delegate(object s, EventArgs e)
			{
				addInvoiceDialog.Dismiss();
			};

			addNewInvoiceToMissionButton.Click += delegate(object a, EventArgs b)
			{
				var intent = new Intent(this, typeof(AddInvoiceActivity));
				ViewModel.AppCenterTrackEvent("Mission.Add.Invoice.Clicked");
				intent.PutExtra("MISSION_ID", mission.Id.ToString());
				StartActivity(intent);
			};

			addNewPictureToMissionButton.Click += delegate(object a, EventArgs b)
			{
				ViewModel.AppCenterTrackEvent("Mission.Add.FastScan.Clicked");
				// A draft invoice tied to this mission is created before the camera opens, so
				// OnActivityResult knows a picture is expected for it.
				InvoiceToAttachPictureTo = ViewModel.Current.GetNewInvoice(false, false, this.mission, true, null);
				BaseActivity.TakePicture(this, true, item.Id.ToString());
			};

			addNewMileageToMissionButton.Click += delegate(object a, EventArgs b)
			{
				ViewModel.AppCenterTrackEvent("Mission.Add.Mission.Clicked");
				var intent = new Intent(this, typeof(com.quadevo.bratera.AddMileageActivity));
				intent.PutExtra("MISSION_ID", mission.Id.ToString());
				StartActivity(intent);
			};

			// The mileage icon is hidden when the user is not allowed to add mileage.
			addNewMileageToMissionButton.Visibility = ViewModel.Current.UserCanAddMileage() ? ViewStates.Visible :ViewStates.Gone;
			terminateAddInvoicesButton.Click += terminateAdd_Click;
		}

		public async override void OnRequestPermissionsResult(int requestCode, string[] permissions, [Android.Runtime.GeneratedEnum] Android.Content.PM.Permission[] grantResults)
		{
			// Each requested permission is handed to the error helper together with the request
			// code; grantResults is not read.
			foreach (var permission in permissions)
			{
				Util.ShowErrorMessageCameraStoragePermission(requestCode, permission, this);
			}
		}

		void terminateAdd_Click(object sender, EventArgs e)
		{
			// Collects checked positions, maps them to invoices and adds them to the mission in
			// one call; for example, with positions 1 and 3 of five checked, two invoices are
			// passed. With nothing checked, nothing happens and the dialog stays open.
			var checkedPositions = new List<int>();
			var adapter = invoicesWeCanAddListView.Adapter as CustomAdapter<ExtendedInvoice>;
			var nbItems = adapter.Count;
			
			for (var i = 0; i < nbItems; i++)
			{
				var isChecked = adapter.CheckedItems.Get(i, false);
				if (isChecked)
				{
					checkedPositions.Add(i);
				}
			}

			if (checkedPositions.Count > 0)
			{
				var invoices = new List<Invoice>();
				foreach (var position in checkedPositions)
				{
					var invoiceToAdd = adapter.Items[position];
					invoices.Add(invoiceToAdd);
				}
				ViewModel.Current.AddInvoicesToMission(RunOnUiThread, invoices, this.mission, this);
				// After adding, everything derived from the invoice list is refreshed: the
				// assignable list, the dialog title, the totals, the buttons and the menu; the
				// icons return to their no-selection state.
				ReloadInvoiceListWeCanAdd();

				addInvoiceDialog.Dismiss();
				RefreshInvoicesDialogTitle();
				missionMobileHepler.RefreshTotalValue();
				missionMobileHepler.RefreshButtons();
				InvalidateOptionsMenu();
				this.terminateAddInvoicesButton.Visibility = ViewStates.Gone;
				cancelAddInvoicesButton.Visibility = ViewStates.Visible;
			}
		}

		void invoicesToAddList_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			var adapter = invoicesWeCanAddListView.Adapter as CustomAdapter<ExtendedInvoice>;
			// Toggling then counting decides the icons: checking one invoice shows terminate, and
			// unchecking it brings the count to 0 and shows cancel again.
			adapter.Toggle(e.Position);
			if (adapter.GetSelectedItemsCount() == 0)
			{
				this.cancelAddInvoicesButton.Visibility = ViewStates.Visible;
				this.terminateAddInvoicesButton.Visibility = ViewStates.Gone;
			}
			else
			{
				this.cancelAddInvoicesButton.Visibility = ViewStates.Gone;
				this.terminateAddInvoicesButton.Visibility = ViewStates.Visible;
			}
		}

		protected async override void OnActivityResult(int requestCode, [Android.Runtime.GeneratedEnum] Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);
			// Only camera results with a pending draft invoice are processed here.
			if (requestCode == Constants.CameraRequestCode)
			{
				if (InvoiceToAttachPictureTo != null)
				{
					// The GPS data is captured before the asynchronous processing starts and is
					// reused for the invoice built from the picture.
					GpsData gpsData = BaseActivity.GetGpsDataFromLocation(BaseActivity.Location);
                    await BaseActivity.ProcessActivityResultWithImages(requestCode, resultCode, data, this, invoice =>
                    {
						// Adding and syncing the invoice runs on a background task, and the
						// mission id is passed along with the images.
						return Task.Factory.StartNew(() =>
						{
							if (invoice != null)
							{
								ViewModel.Current.AddNewInvoiceFromPictureAndSync(invoice, gpsData, RunOnUiThread, invoice.PhotoSource, this, true);
							}
						});
                    }, item?.Id.ToString());
					missionMobileHepler.RefreshButtons();
				}
			}
		}

        /// <summary>
        /// Left empty, so this screen shows no rule notifications.
        /// </summary>
        protected override void ShowHideRuleNotification(Invoice invoice, Dictionary<Guid, CustomFieldValue> customFieldValues = null, bool shouldSetValueOnFlatRateRule = false){}

		private void SetAccessabilityLabels()
		{
			this.addNewInvoiceToMissionButton.ContentDescription = ViewModel.Current.Localization.GetLocalizedString("accessibility.mission.addInvoice");
			this.addNewMileageToMissionButton.ContentDescription = ViewModel.Current.Localization.GetLocalizedString("accessibility.mission.addMission");
			this.addNewPictureToMissionButton.ContentDescription = ViewModel.Current.Localization.GetLocalizedString("accessibility.invoice.list.camera");
			// The cancel icons of both dialogs share one label.
			this.cancelAddInvoicesButton.ContentDescription = this.cancelInvoicesViewButton.ContentDescription = ViewModel.Current.Localization.GetLocalizedString("choice.close");
			this.terminateAddInvoicesButton.ContentDescription = ViewModel.Current.Localization.GetLocalizedString("appBar.list.save");
		}

        void SetAttachedFilesCount(Mission mission)
        {
            // A cached count is kept; otherwise it is seeded from the mission. For example, with
            // no cache and 3 attached files, the cache becomes 3 and the label reads "3", with
            // digits formatted in the invariant culture.
            if (!ViewModel.MissionAttachedFilesCount.HasValue)
            {
                ViewModel.MissionAttachedFilesCount = mission.AttachedFilesCount;
            }
            this.txtAttachedFilesCount.Text = ViewModel.MissionAttachedFilesCount.GetValueOrDefault().ToString(CultureInfo.InvariantCulture);
        }
	}
}
