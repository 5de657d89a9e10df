/*
 * Android screen for creating or editing a vehicle used by mileage expenses. OnCreate inflates the
 * layout, looks up every widget and applies localization and theme. The overrides GetNewItem and
 * GetItemAndFillForm supply the item, and each one builds a fresh AddVehicleMobileHelpers that
 * wraps the widgets, fills the form and sets the suitable custom fields on the shared context.
 * OnStart then applies read-only mode, the read-only banner, the attached-files count and the
 * custom field use type. Saving goes through TryProcessForm, which delegates to the helper;
 * ViewModel holds the shared attached-file count and the in-memory attachment lists.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using NoteDeFraisPortable.Model;
using Android.Util;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model.DB;
using System.Threading.Tasks;
using com.quadeVo.CustomCamera.ImageCropper;
using System.Linq;
using com.quadeVo;
using com.quadeVo.FormulaireAjout;
using Bratera.Helpers;
using Bratera.Mobile;
using NoteDeFraisPortable.Mobile.Utils;
using AndroidX.AppCompat.Widget;
using Bratera.Device;
using com.quadevo.bratera.CustomWidget;
using Bratera.Service.Common.Model;
using Bratera.Service.Common;

namespace com.quadevo.bratera
{
    /// <summary>
    /// SingleTop makes Android reuse this activity when it is already on top of the stack, instead
    /// of stacking a second copy.
    /// </summary>
    [Activity(Theme = "@style/AppTheme.Bratera", ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = LaunchMode.SingleTop)]
    class AddVehicleActivity : NewItemApplicationPage
    {
        public LinearLayout vehilceTypeLayout { get; set; }
        public LinearLayout vehilceNameLayout { get; set; }
        public LinearLayout layoutElectricVehicle { get; set; }
        public LinearLayout traveledDistanceLayout { get; set; }
        public LinearLayout lastTraveledDistanceLayout { get; set; }
        //Vehicle
        EditText editTextPower, editTextDistance, editTextDistanceLastYear;
        TextView txtDistance, txtPowerUnit, txtDistanceUnit, txtPowerChanged, txtPower, txtElectricVehicle, txtDistanceUnitLastYear, txtDistanceLastYear;
        Spinner spinnerVehicleType;
        //Attached files
        Button showVehicleAttachedFilesButton, imgElectricVehicle;
        /// <summary>
        /// Banner that OnStart fills with a title and a message when an existing vehicle cannot be
        /// fully edited.
        /// </summary>
        ExpandableTextView readOnlyIndicator;
        
        /// <summary>
        /// Layout for electric vehicle section
        /// </summary>
        public RelativeLayout ViewIsElectric;
        /// <summary>
        /// The three radio buttons give yes, no and undefined states; CreateVehicleMobileHelper
        /// wraps them together with their container in one AndroidCheckBox.
        /// </summary>
        public RadioGroup RadioGroupIsElectric;
        public RadioButton IsElectricYes, IsElectricNo, IsElectricUndefined;

        /// <summary>
        /// Replaced each time an item is loaded; it reads and writes the form widgets, reports
        /// modifications and performs the save.
        /// </summary>
        public AddVehicleMobileHelpers AddVehicleHelper;
        ViewGroup rootLayout; 
        private ExtendedVehicle vehicle;

        /// <summary>
        /// The key passed to the base page is a localization key, not literal text.
        /// </summary>
        public AddVehicleActivity() : base("vehicle.form.title") { }

        /// <summary>
        /// Attached to the button in OnResume and detached in OnPause, so at most one subscription
        /// exists while the screen is visible.
        /// </summary>
        public void ShowVehicleAttachedFilesButton_Click(object sender, System.EventArgs e) => NavigateToAttachedFilesActivity("NoteDeFraisPortable.Model.ExtendedVehicle");

        /// <summary>
        /// grantResults is not read; Util decides from the request code and permission name what
        /// message, if any, to show.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
            foreach (var permission in permissions)
            {
                Util.ShowErrorMessageCameraStoragePermission(requestCode, permission, this);
            }
        }

        protected override void ApplyThemeOnChildrenViews(CompanyTheme companyTheme)
        {
            // rootLayout stays null until OnCreate has found it, so an earlier theme application
            // is skipped.
            rootLayout?.SetFontAndApplyTheme(this);
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // When the base page asks for an application restart, no layout is inflated and
            // nothing below runs.
            if (shouldRestartApplication) return;

            SetContentView(Resource.Layout.vehicle);

            // Must follow SetContentView, because FindViewById only searches the inflated layout.
            InitializeWidget();

            // The content frame's first child is the root of the vehicle layout, so localization
            // and theming reach the whole form.
            rootLayout = (ViewGroup)((ViewGroup)FindViewById(Android.Resource.Id.Content)).GetChildAt(0);
            rootLayout.LocalizeEditText();
            rootLayout.LocalizeTextViews();
            rootLayout.SetFontAndApplyTheme(this);

            ViewModel.Current.Device.ShowUserExperiencePopUp("Vehicle", null, null, this);
        }

        protected override async void OnStart()
        {
            base.OnStart();

            // Custom field handling is scoped to mileage expenses while this screen lives;
            // OnDestroy resets it to null.
            context.CustomFieldContext = CustomFieldContext.MileageExpense;

            // OnStart is async void, so Android goes on to OnResume without waiting; everything
            // below runs only once the item is loaded.
            await InitLocalItem();

            ViewModel.Current.Device.AppCenterTrackEvent("AddVehicleActivity.OnStart", new Dictionary<string, string> { { "vehicleId", this.item?.Id.ToString() } });

            this.InvalidateOptionsMenu();

            var vehicle = this.item as Vehicle;

            SetReadOnlyIfNeeded(vehicle);
            SetAttachedFilesCount(vehicle);

            // New vehicles never show the banner. With vehicle workflow, a read-only vehicle that
            // is Submitted or ResentToValidation gets its state's message, and any other state
            // gets none. Without workflow, the banner appears only when the vehicle is used in
            // some mileage expense.
            if(!context.IsNewItem)
            {
                var showReadOnlyMessageKey = string.Empty;
                if (ViewModel.Current.HasWorkflowByVehicles())
                {
                    if (vehicle.IsReadOnly)
                    {
                        if(vehicle.State == VehicleState.Submitted)
                        {
                            showReadOnlyMessageKey = "vehicle.readOnly.message.submitted";
                        }
                        else if(vehicle.State == VehicleState.ResentToValidation)
                        {
                            showReadOnlyMessageKey = "vehicle.resentToValidation.bannerMessage";
                        }
                    }
                }
                else if(AddVehicleHelper.IsCurrentVehicleUsedInAnyMileageExpense())
                {
                    showReadOnlyMessageKey = "vehicle.readOnly.message.disabledFields";
                }
                if (!string.IsNullOrEmpty(showReadOnlyMessageKey))
                {
                    readOnlyIndicator.TitleText = ViewModel.Current.Localization.GetLocalizedString("vehicle.readOnly.title");
                    readOnlyIndicator.DetailsText = ViewModel.Current.Localization.GetLocalizedString(showReadOnlyMessageKey);
                    ShowHideViewIndicator(readOnlyIndicator, true, true);
                }
            }

            // Creates the attachment list for the Vehicle type only when it is absent, so files
            // kept from an earlier start survive; OnDestroy removes the entry.
            if (!ViewModel.NewElementAttachedFilesInMemory.ContainsKey(typeof(NoteDeFraisPortable.Model.Vehicle)))
                ViewModel.NewElementAttachedFilesInMemory[typeof(NoteDeFraisPortable.Model.Vehicle)] = new List<Tuple<byte[], string, long, Guid, PhotoSource>>();

            // Same professional versus personal choice that InsertVehicleCustomFields used to
            // select the suitable fields.
            context.CustomFieldsUseType = vehicle.IsProfessionalVehicle() ?
                                        CustomFieldUseTypeEnum.VehicleProfessional :
                                        CustomFieldUseTypeEnum.VehiclePersonal;

        }

        /// <summary>
        /// Looks the vehicle up in ViewModel.ExtendedVehicles by id and builds the helper in edit
        /// mode. The work is synchronous and is returned as an already completed task.
        /// </summary>
        protected override Task<ABindableWithSyncStateAndReadOnly> GetItemAndFillForm(System.Guid id)
        {
            Vehicle vehicle = ViewModel.Current.ExtendedVehicles.FirstOrDefault(e => e.Id == id);

            CreateVehicleMobileHelper(vehicle, false);
            InsertVehicleCustomFields(vehicle);

            // Runs after InsertVehicleCustomFields, so values are filled into the fields just set
            // on the context.
            vehicle.FillCustomFields(context);

            return Task.FromResult<ABindableWithSyncStateAndReadOnly>(vehicle);
        }

        /// <summary>
        /// Create mode; unlike GetItemAndFillForm, no FillCustomFields call follows.
        /// </summary>
        protected override Task<ABindableWithSyncStateAndReadOnly> GetNewItem()
        {
            var e = new Vehicle();
            CreateVehicleMobileHelper(e, true);
            InsertVehicleCustomFields(e);

            return Task.FromResult<ABindableWithSyncStateAndReadOnly>(e);
        }

        /// <summary>
        /// Of the flags in the base signature, only saveAndSubmitVehicule is forwarded to the
        /// helper.
        /// </summary>
        protected override async Task<ValidationResult> TryProcessForm(bool editMode, bool shouldCheckDuplicatedInvoices, bool ignoreVATValidation = false, bool saveAndSubmitVehicule = false, bool ignoreCIFNIFValidation = false, bool missionOrderTripWarningAlertAccepted = false)
        {
            var vehicle = item as Vehicle;
            // Combines the visible custom fields with the selected value objects and spinner
            // selections; the ruleInfo output is not used afterwards.
            var customFields = ViewModel.Current.GetCustomFields(context.GetVisibleCustomFields(),
                                                                    context.SelectedCustomFieldValuesObjects.GetValueFromJavaObject<CustomFieldValue>(),
                                                                    context.SelectedSpinnerCustomFieldValuesDic,
                                                                    vehicle,
                                                                    out Tuple<bool?, Guid?> ruleInfo);

            // RunOnUiThread lets the helper marshal UI updates to the main thread; edit mode is
            // passed as the opposite of IsNewItem.
            return await AddVehicleHelper.TryProcessFrom(this.RunOnUiThread, !context.IsNewItem, item.Id, customFields, context.GetSelectedCustomFieldValues(), this, saveAndSubmitVehicule);
        }

        protected override void OnResume()
        {
            base.OnResume();

            showVehicleAttachedFilesButton.Click += ShowVehicleAttachedFilesButton_Click;

            InvalidateOptionsMenu();
        }

        protected override void OnPause()
        {
            showVehicleAttachedFilesButton.Click -= ShowVehicleAttachedFilesButton_Click;
            // SetAttachedFilesCount uses the shared count when it is set and falls back to the
            // vehicle's own count when it is null.
            ViewModel.VehicleAttachedFilesCount = null;
            base.OnPause();
        }

        protected override void OnDestroy()
        {
            context.CustomFieldContext = null;
            if (ViewModel.NewElementAttachedFilesInMemory.ContainsKey(typeof(NoteDeFraisPortable.Model.Vehicle)))
            {
                ViewModel.NewElementAttachedFilesInMemory.Remove(typeof(NoteDeFraisPortable.Model.Vehicle));
            }
            base.OnDestroy();
        }

        /// <summary>
        /// Left empty: rule notifications concern invoices and are not shown on this screen.
        /// </summary>
        protected override void ShowHideRuleNotification(Invoice invoice, Dictionary<Guid, CustomFieldValue> customFieldValues = null, bool shouldSetValueOnFlatRateRule = false)
        {
            //Not needed for vehicle
        }

        #region private methods

        /// <summary>
        /// Leaving the screen asks for confirmation only when the helper reports that the vehicle
        /// was changed.
        /// </summary>
        protected override bool ShowReturnConfirmation()
        {
            return AddVehicleHelper.IsVehicleModified();
        }

        /// <summary>
        /// Read-only mode is applied here only with vehicle workflow and the ResentToValidation
        /// state; every other case leaves the mode unchanged.
        /// </summary>
        private void SetReadOnlyIfNeeded(Vehicle vehicle)
        {
            if (ViewModel.Current.HasWorkflowByVehicles() && vehicle.State == VehicleState.ResentToValidation)
            {
                SetReadOnlyMode(vehicle.IsReadOnly);
            }
        }

        private void InsertVehicleCustomFields(Vehicle vehicle)
        {
            // The first argument is false, and the use type is professional or personal depending
            // on the vehicle.
            context.SuitableCustomFields = ViewModel.Current.GetAllSuitableCustomFields(false, vehicle.IsProfessionalVehicle() ?
                                        CustomFieldUseTypeEnum.VehicleProfessional :
                                        CustomFieldUseTypeEnum.VehiclePersonal);
            vehicle.SetCustomFields(context, (MileageMobileHelpers)null, null, ViewModel.Current);
        }

        private void InitializeWidget()
        {
            context.UIContext = new Helpers.AndroidUIContext(this, ViewModel.Current);
            context.UIContext.MainLayout = new AndroidViewGroup(FindViewById<LinearLayout>(Resource.Id.linear1));
            readOnlyIndicator = FindViewById<ExpandableTextView>(Resource.Id.readOnlyIndicator);

            // Places the static fields using the Mileage form positions before the individual
            // widgets are looked up.
            SortAndInsertStaticFields();

            // Both labels use the same localized key: one is formatted with the current UTC year,
            // the other with ViewModel's last year.
            var traveledDistanceCurrentYear = ViewModel.Current.Localization.GetLocalizedString("vehicle.form.distanceTraveled", DateTime.UtcNow.Year);
            var traveledDistanceLastYear = ViewModel.Current.Localization.GetLocalizedString("vehicle.form.distanceTraveled", ViewModel.Current.GetLastYear());

            vehilceNameLayout = FindViewById<LinearLayout>(Resource.Id.layoutVehicleName);
            vehilceTypeLayout = FindViewById<LinearLayout>(Resource.Id.layoutTypeVehicle);
            layoutElectricVehicle = FindViewById<LinearLayout>(Resource.Id.relativeIsElectrical);
            traveledDistanceLayout = FindViewById<LinearLayout>(Resource.Id.linearDistanceTraveled);
            lastTraveledDistanceLayout = FindViewById<LinearLayout>(Resource.Id.layoutDistanceTraveledLastYear);


            pc = FindViewById<EditText>(Resource.Id.editTextLibelleVehicle);
            editTextPower = FindViewById<EditText>(Resource.Id.editTextPower);
            editTextDistance = FindViewById<EditText>(Resource.Id.editTextDistanceTraveled);
            editTextDistanceLastYear = FindViewById<EditText>(Resource.Id.editTextDistanceTraveledlastYear);
            txtPowerChanged = FindViewById<TextView>(Resource.Id.LastPowerTextView);
            // Spinner for the vehicle type; CreateVehicleMobileHelper fills it from
            // ViewModel.VehicleTypes.
            spinnerVehicleType = FindViewById<Spinner>(Resource.Id.spinner1);
            txtDistanceUnit = FindViewById<TextView>(Resource.Id.txtDistanceUnit);
            editTextDistance.Hint = traveledDistanceCurrentYear;
            txtDistanceUnitLastYear = FindViewById<TextView>(Resource.Id.txtDistanceUnitLastYear);
            editTextDistanceLastYear.Hint = traveledDistanceLastYear;
            txtDistance = FindViewById<TextView>(Resource.Id.titleDistanceTextView);
            txtDistance.Text = traveledDistanceCurrentYear;
            txtDistanceLastYear = FindViewById<TextView>(Resource.Id.DistanceTraveledLastYearTextView);
            txtDistanceLastYear.Text = traveledDistanceLastYear;
            txtPower = FindViewById<TextView>(Resource.Id.txtPower);
            txtPowerUnit = FindViewById<TextView>(Resource.Id.txtPowerUnit);
            txtPowerUnit.Text = ViewModel.Current.Localization.GetLocalizedString("vehicle.administrativepower.symbol");
            layoutElectricVehicle = FindViewById<LinearLayout>(Resource.Id.relativeIsElectrical);
            txtElectricVehicle = FindViewById<TextView>(Resource.Id.txtElectricVehicle);
            imgElectricVehicle = FindViewById<Button>(Resource.Id.imgElectricVehicle);
            showVehicleAttachedFilesButton = FindViewById<Button>(Resource.Id.btnAttachedFiles);

            ViewIsElectric = FindViewById<RelativeLayout>(Resource.Id.viewIsElectric);
            RadioGroupIsElectric = FindViewById<RadioGroup>(Resource.Id.radioIsElectric);
            IsElectricYes = FindViewById<RadioButton>(Resource.Id.radioIsElectricYes);
            IsElectricNo = FindViewById<RadioButton>(Resource.Id.radioIsElectricNo);
            IsElectricUndefined = FindViewById<RadioButton>(Resource.Id.radioIsElectricUndefined);
        }

        /// <summary>
        /// Each call gets the Mileage form positions and the field's default slot, read from an
        /// integer resource, and places the field if needed.
        /// </summary>
        private void SortAndInsertStaticFields()
        {
            var vehiclePositions = ViewModel.Current.GetFormPositions(FormTypeEnum.Mileage);
            var position = 1;

            // Vehicle
            SortAndInsertFieldAtPositionIfNeeded(vehiclePositions, position, Resources.GetInteger(Resource.Integer.MileageExpense_ElectricVehicle), InvoiceFieldEnum.ElectricVehicle);
            SortAndInsertFieldAtPositionIfNeeded(vehiclePositions, position, Resources.GetInteger(Resource.Integer.MileageExpense_VehiclePower), InvoiceFieldEnum.VehiclePower);
            SortAndInsertFieldAtPositionIfNeeded(vehiclePositions, position, Resources.GetInteger(Resource.Integer.MileageExpense_TraveledDistanceLastYear), InvoiceFieldEnum.TraveledDistanceLastYear);
            SortAndInsertFieldAtPositionIfNeeded(vehiclePositions, position, Resources.GetInteger(Resource.Integer.MileageExpense_TraveledDistanceCurrentYear), InvoiceFieldEnum.TraveledDistanceCurrentYear);
            SortAndInsertFieldAtPositionIfNeeded(vehiclePositions, position, Resources.GetInteger(Resource.Integer.MileageExpense_CarType), InvoiceFieldEnum.CarType);
            SortAndInsertFieldAtPositionIfNeeded(vehiclePositions, position, Resources.GetInteger(Resource.Integer.MileageExpense_VehicleName), InvoiceFieldEnum.VehicleName);
        }

        private void CreateVehicleMobileHelper(Vehicle vehicle, bool isNewitem)
        {
            // Wraps each native widget in a platform-neutral wrapper for the shared helper. The
            // type spinner is read-only when the vehicle is, and FillVehicleForm then writes the
            // vehicle's values into the widgets.
            AddVehicleHelper = new AddVehicleMobileHelpers(ViewModel.Current, vehicle, new AndroidEditText(pc), new AndroidSpinner<ExtendedVehicleType>(ViewModel.VehicleTypes, spinnerVehicleType, vehicle.IsReadOnly, this), new AndroidEditText(editTextPower), new AndroidEditText(editTextDistance), new AndroidEditText(editTextDistanceLastYear), new AndroidTextView(txtDistanceUnit), new AndroidTextView(txtDistanceUnitLastYear), new AndroidTextView(txtPowerUnit), new AndroidTextView(txtPowerChanged), new AndroidTextView(txtPower), new AndroidTextView(txtElectricVehicle), new AndroidButton(imgElectricVehicle), new AndroidButton(showVehicleAttachedFilesButton), new AndroidCheckBox(RadioGroupIsElectric, IsElectricYes.Id, IsElectricNo.Id, IsElectricUndefined.Id, ViewIsElectric), isNewitem, null);
            AddVehicleHelper.FillVehicleForm();
        }

        private void SetAttachedFilesCount(Vehicle vehicle)
        {
            // A non-null shared count wins over the vehicle's own. For example, shared null and
            // vehicle 3 make the shared count 3; shared 5 and vehicle 3 show 5 and set the vehicle
            // to 5.
            ViewModel.VehicleAttachedFilesCount = ViewModel.VehicleAttachedFilesCount ?? vehicle.AttachedFilesCount;
            showVehicleAttachedFilesButton.Text = ViewModelHelpers.GetButtonAddAttachedFilesText(ViewModel.VehicleAttachedFilesCount.GetValueOrDefault());
            if(vehicle.AttachedFilesCount != ViewModel.VehicleAttachedFilesCount)
                vehicle.AttachedFilesCount = ViewModel.VehicleAttachedFilesCount;

            // Editable vehicles, and read-only ones in ResentToValidation, get an enabled button;
            // otherwise its enabled state is not changed here.
            if (!vehicle.IsReadOnly || vehicle.State == VehicleState.ResentToValidation)
                showVehicleAttachedFilesButton.Enabled = true;
        }
        #endregion
    }
}
