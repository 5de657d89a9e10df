/*
 * Runs the Android form that creates, edits or shows a mileage expense: a list of trip steps, a
 * vehicle, dates, distances, project, coworkers, tags and attached files. OnCreate builds the
 * trip-step helper and binds every view. OnStart then runs SetUpView, which loads the item through
 * the base page. The GetNewItem and GetItemAndFillForm overrides each build the
 * MileageMobileHelpers object kept in the mileage field, which owns the form's values, the mileage
 * computation and the rules, and most listeners hand their work to it. Child screens for
 * addresses, countries, vehicles, projects and coworkers hand results back through shared
 * ViewModel properties, which OnResume or OnActivityResult read.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Content;
using Android.Runtime;
using com.quadevo.bratera.CustomWidget;
using System;
using System.Collections.Generic;
using System.Linq;
using FieldEnum = NoteDeFraisPortable.Model.InvoiceFieldEnum;
using com.quadeVo;
using Bratera.Service.Common.Model;
using com.quadevo.bratera.Helpers;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.DB;
using NoteDeFraisPortable.Model.PerDiem;
using NoteDeFraisPortable.Helpers;
using com.quadeVo.FormulaireAjout;
using Bratera.Mobile;
using Bratera.Helpers;
using AndroidX.SwipeRefreshLayout.Widget;
using AndroidX.RecyclerView.Widget;
using com.quadevo.bratera.Adapters;
using Android.Util;
using System.Threading.Tasks;
using AndroidX.Core.Widget;
using RecyclerView = AndroidX.RecyclerView.Widget.RecyclerView;
using Xamarin.Essentials;
using ThemableViews;
using Bratera.Service.Common;
using Bratera.Foundations.DotNetExtensions;

namespace com.quadevo.bratera
{
    /// <summary>
    /// Locked to portrait, with SingleTop, so an intent aimed at this activity while it is already
    /// on top goes to the running instance instead of stacking a new one. The class also serves as
    /// the step adapter's listener, receiving add, delete, place and country actions for trip
    /// steps, and as the RecyclerView's child attach listener.
    /// </summary>
    [Activity(Theme = "@style/AppTheme.Bratera", ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = Android.Content.PM.LaunchMode.SingleTop)]
    public class AddMileageActivity : NewItemApplicationPage, IStepAdapterListener, RecyclerView.IOnChildAttachStateChangeListener
    {

        private ProgressBar loader;
        private NestedScrollView scrollView;
        /// <summary>
        /// Mission named by the MISSION_ID intent extra, or null when the extra is absent or
        /// matches no loaded mission; it is handed to the helper when CreateMileageMobileHelper
        /// builds it.
        /// </summary>
        private ExtendedMission missionFromIntent;
        /// <summary>
        /// Helper built in CreateMileageMobileHelper that wraps the form's widgets and does the
        /// mileage computation, the rule checks and the save; it stays null until GetNewItem or
        /// GetItemAndFillForm has run.
        /// </summary>
        private MileageMobileHelpers mileage;
        private ExpandableTextView readOnlyIndicator;
        private bool readOnlyIndicatorExpanded;
        private TextView txtUniteDistanceParcour;
        private TextView txtUniteDistanceTotale;
        private TextView txtUniteCurrency;
        private TextView txtLocalCurrency;
        private TextView lblProject;
        private TextView lblMileageName;
        private TextView unitCurrencyLabelToReimburse;
        private TextView lblMileageValue;
        private TextView lblMileageValueToReimburse;
        private TextView txtUnitMileageWorkHomeDistance;
        private TextView lblWorkHomeDistance;
        private TextView lblDateMileageFrom;
        private TextView lblDateMileageTo;
        private AndroidDatePicker dateFromPicker, dateToPicker;
        private TextView txtCoworkersCount;
        private TextView lblmileageCalculationDetails;
        private TextView lblDistanceAugmentedAlert;
        private TextView lblElectricalMileageIncreaseAlert;
        private TextView lblMissionOrderTripChangedAlert;
        private Spinner spinnerlstMileageVehicule;
        private Spinner spinnerlstMileageMission;
        private EditText txtMileageName;
        private EditText txtMileageValue;
        private EditText txtMileageValueToReimburse;
        private EditText txtMileageValueInLocalCurrency;
        private EditText txtMileageParcourueOccurence;
        private EditText txtMileageTotalDistance;
        private EditText txtMileageOccurence;
        private EditText BtnMileageFrom;
        private EditText BtnMileageTo;
        private EditText txtMileageDescriprion;
        private EditText txtMileageHomeDistance;
        private string cityFrom;
        private string cityTo;
        private string countryFrom;
        private string countryTo;
        /// <summary>
        /// Refers to the step list held by tripStepHelper. It is read again after
        /// SetUpTripStepsforMileage so that this field, the helper and the adapter all work on the
        /// same list.
        /// </summary>
        private List<PerdiemOrMileageTripStep> mileageTripSteps;
        private ImageView imgMileageValueExplanation;
        private ImageView imgWorkHomeDistance;
        private ImageView imgWorkHomeDistanceHelp;
        private ImageView imgCompensationHelp;
        private ImageButton btnAddVehicle;
        private CheckBox checkBoxHasMileageHomeDistance;
        private TableRow mileageStepsLayout;
        private LinearLayout viewMileageDescription;
        private LinearLayout compensationLayout;
        private LinearLayout linearLayoutCheckHasMileageHomeDistance;
        private LinearLayout layoutMileageHomeDistance;
        private LinearLayout layoutWorkHomeDistance;
        private LinearLayout compensationHelpLayout;
        private LinearLayout dateMileageFrom;
        private LinearLayout viewCoworkers;
        private LinearLayout viewProject;
        private LinearLayout viewVehicle;
        private LinearLayout viewShowTag;
        private LinearLayout viewOccurence;
        private LinearLayout viewDistancePerOccurence;
        private LinearLayout viewMileageTitle;
        private TableRow layoutLocalCurrency;
        private RelativeLayout viewBillable;
        private RelativeLayout viewToReimburse;
        private RadioButton billableUndefined;
        private Invoice invoice;
        private RecyclerView stepsRecyclerView;
        private LinearLayoutManager recyclerLinearLayoutManager;
        private StepAdapter stepAdapter;
        /// <summary>
        /// Owns the trip steps for this form; the callback given to it in OnCreate refreshes the
        /// steps list each time it reports a change.
        /// </summary>
        private TripStepsMobileHelper tripStepHelper;
        private ViewGroup rootLayout;
        /// <summary>
        /// Kept in a field so SetUpView can detach the previous start-date handler before attaching
        /// a new one, because SetUpView runs again on every OnStart and after every reconnection.
        /// </summary>
        private EventHandler<Android.Text.TextChangedEventArgs> mileageFromTextChanged;

        private int elementHeight;
        private int lastElementHeigt;
        /// <summary>
        /// Index of the step whose address or country is being picked in another screen, or -1 when
        /// no pick is pending. SetStepPlace and SetCountry set it before leaving, and OnResume uses
        /// it and then resets it.
        /// </summary>
        private int activeTripStepPosition;
        private const int intialTripStepPosition = -1;
        /// <summary>
        /// Credit invoice returned by GetDeserializedCreditInvoice; GetItemAndFillForm falls back
        /// to it when the requested id is not among the loaded invoices.
        /// </summary>
        private Invoice creditMileage;

        public AddMileageActivity() : base("mileage.form.title")
        {
            // No step pick is pending at start. The mileage category is selected here so that
            // OnCreate can look up the custom fields that apply to it.
            activeTripStepPosition = intialTripStepPosition;
            shouldResetProject = false;

            this.context.SelectedCategory = ViewModel.Current.GetMileageCategory(item as NoteDeFraisPortable.Model.Invoice);
        }

        ///<summary>
        /// Apply all the themes on the children views of the class
        /// </summary>
        ///<param name="companyTheme">
        /// the thene of the company
        ///</param>
        protected override void ApplyThemeOnChildrenViews(CompanyTheme companyTheme)
        {
            // The null-conditional calls let this run while the views are not yet bound.
            this.rootLayout?.SetFontAndApplyTheme(this);
            this.loader?.ApplyThemeOnProgressBar(companyTheme);
        }

        protected override void OnCreate(Bundle bundle)
        {
            // When the base page has flagged an application restart, setup stops here, so no
            // helper, layout or listener exists afterwards.
            base.OnCreate(bundle);
            if (this.shouldRestartApplication)
                return;

            // Created before the layout is set so that InitializeWidget and the later helpers can
            // read its step list. Its callback keeps the RecyclerView and the mission-order
            // warning in step with changes the helper makes.
            this.tripStepHelper = new TripStepsMobileHelper(ViewModel.Current, true, () =>
            {
                this.RefreshStepsRecyclerView();
            });

            this.mileageTripSteps = this.tripStepHelper.PerdiemOrMileageTripSteps;

            // The layout has to be set before InitializeWidget, which looks up every view by id.
            this.SetContentView(Resource.Layout.addmileage);
            this.InitializeWidget();
            // Custom fields are filtered by the category chosen in the constructor and by the
            // invoice form use.
            this.context.SuitableCustomFields = ViewModel.Current.GetSuitableCustomFields(this.context.SelectedCategory, CustomFieldUseTypeEnum.InvoiceForm);
            // Each step row that gets attached triggers OnChildViewAttachedToWindow, which redraws
            // the list.
            this.stepsRecyclerView.AddOnChildAttachStateChangeListener(this);
        }

        protected override async void OnResume()
        {
            base.OnResume();

            // Only a pick started by SetStepPlace or SetCountry is applied here. If the selector
            // left an address in ViewModel.SelectedAddress, that address goes into the recorded
            // step and the route distance is fetched again; the list is refreshed in either case.
            if (this.activeTripStepPosition > intialTripStepPosition)
            {
                if (ViewModel.SelectedAddress != null)
                {
                    this.tripStepHelper.TryUpdateStep(ViewModel.SelectedAddress, this.activeTripStepPosition, true);
                    await this.mileage.GetDistanceFromGoogleMaps();
                }

                RefreshStepsRecyclerView();
            }

            // Reset so that a later resume from an unrelated screen does not write an address into
            // an old step.
            this.activeTripStepPosition = intialTripStepPosition;
        }

        private void PrepareMainLayout()
        {
            // Field positions set for the mileage form, passed unchanged to each placement call
            // below.
            var positions = ViewModel.Current.GetFormPositions(FormTypeEnum.Mileage);

            // Fields are placed relative to the slot just after the compensation layout. If that
            // layout is child 4 of the main layout, count is 5. If it is not found, the index
            // falls back to 0 and count is 1.
            var count = this.context.UIContext.MainLayout.IndexOfChild(new com.quadeVo.AndroidView(this.FindViewById(Resource.Id.compensation_layout))).GetValueOrDefault() + 1;

            // Each field is paired with a default position read from an integer resource, so a new
            // movable field needs both a resource and a call here.
            this.SortAndInsertFieldAtPositionIfNeeded(positions, count, Resources.GetInteger(Resource.Integer.addmileageactivity_checkboxhasmileagehomedistanceposition), FieldEnum.HasMileageHomeDistance);
            this.SortAndInsertFieldAtPositionIfNeeded(positions, count, Resources.GetInteger(Resource.Integer.addmileageactivity_btnauxilliarymilleageposition), FieldEnum.AuxilliaryMileage);
            this.SortAndInsertFieldAtPositionIfNeeded(positions, count, Resources.GetInteger(Resource.Integer.addmileageactivity_btnvehicleposition), FieldEnum.VehicleUsed);
            this.SortAndInsertFieldAtPositionIfNeeded(positions, count, Resources.GetInteger(Resource.Integer.addmileageactivity_projectposition), FieldEnum.Project);
            this.SortAndInsertFieldAtPositionIfNeeded(positions, count, Resources.GetInteger(Resource.Integer.addmileageactivity_tvcoworkercountposition), FieldEnum.NbCoworkers);
            this.SortAndInsertFieldAtPositionIfNeeded(positions, count, Resources.GetInteger(Resource.Integer.addmileageactivity_participantposition), FieldEnum.Coworker);
            this.SortAndInsertFieldAtPositionIfNeeded(positions, count, Resources.GetInteger(Resource.Integer.addmileageactivity_mileageName), FieldEnum.Title);
            this.SortAndInsertFieldAtPositionIfNeeded(positions, count, Resources.GetInteger(Resource.Integer.addmileageactivity_showtag), FieldEnum.Tags);
            this.SortAndInsertFieldAtPositionIfNeeded(positions, count, Resources.GetInteger(Resource.Integer.addmileageactivity_addmileagemission), FieldEnum.AssociatedMission);
            this.SortAndInsertFieldAtPositionIfNeeded(positions, count, Resources.GetInteger(Resource.Integer.addmileageactivity_addfilereference), FieldEnum.AttachedFilesReferences);
            this.SortAndInsertFieldAtPositionIfNeeded(positions, count, Resources.GetInteger(Resource.Integer.addmileageactivity_mileagedescription), FieldEnum.Description);
            this.SortAndInsertFieldAtPositionIfNeeded(positions, count, Resources.GetInteger(Resource.Integer.addmileageactivity_btnAttachedFilesposition), FieldEnum.AttachedFiles);
            this.SortAndInsertFieldAtPositionIfNeeded(positions, count, Resources.GetInteger(Resource.Integer.addmileageactivity_occurence), FieldEnum.Occurence);
            this.SortAndInsertFieldAtPositionIfNeeded(positions, count, Resources.GetInteger(Resource.Integer.addmileageactivity_distanceperoccurence), FieldEnum.DistancePerOccurence);
        }

        private void InitializeWidget()
        {
            // The UI context and its main layout must exist before PrepareMainLayout, which reads
            // MainLayout.
            this.context.UIContext = new AndroidUIContext(this, ViewModel.Current);
            this.context.UIContext.MainLayout = new com.quadeVo.AndroidViewGroup(FindViewById<LinearLayout>(Resource.Id.linearlayoutaddmileage));

            this.PrepareMainLayout();

            this.viewProject = FindViewById<LinearLayout>(Resource.Id.viewProject);
            // The project field is wrapped together with its container view and stored on the UI
            // context, where the helper and the custom-field code reach it.
            this.context.UIContext.EditTextProject = new AndroidEditText(FindViewById<EditText>(Resource.Id.editTextProject), linearLayout: viewProject);

            this.viewBillable = FindViewById<RelativeLayout>(Resource.Id.viewBillable);
            RadioGroup billableRadioGroup = FindViewById<RadioGroup>(Resource.Id.radioGroupBillable);

            RadioButton billableYes = FindViewById<RadioButton>(Resource.Id.radioButtonBillableYes);
            RadioButton billableNo = FindViewById<RadioButton>(Resource.Id.radioButtonBillableNo);
            this.billableUndefined = FindViewById<RadioButton>(Resource.Id.radioButtonBillableUndefined);

            // Billable is a radio group with yes, no and undefined choices;
            // ShowOrHideBillableTriState later shows or hides the undefined one.
            this.context.UIContext.BillableCheckBox = new AndroidCheckBox(billableRadioGroup, billableYes.Id, billableNo.Id, this.billableUndefined.Id, this.viewBillable);

            this.viewToReimburse = FindViewById<RelativeLayout>(Resource.Id.viewToReimburse);
            RadioGroup toReimburseRadioGroup = FindViewById<RadioGroup>(Resource.Id.rgMileageToReimburse);
            RadioButton toReimburseYes = FindViewById<RadioButton>(Resource.Id.radMileageToReimburseYes);
            RadioButton toReimburseNo = FindViewById<RadioButton>(Resource.Id.radMileageToReimburseNo);
            this.context.UIContext.ToReimBurseCheckBox = new AndroidCheckBox(toReimburseRadioGroup, toReimburseYes.Id, toReimburseNo.Id, view: this.viewToReimburse);
            // Changing the reimbursement choice writes it to the invoice and recomputes the
            // mileage. A change made before SetUpView has set invoice is ignored.
            this.context.UIContext.ToReimBurseCheckBox.CheckedChanged += async (o, e) =>
            {
                if (this.invoice != null)
                {
                    this.invoice.ToReimburse = toReimburseYes.Checked;
                    await this.mileage.ComputeMileage();
                }
            };
            this.scrollView = FindViewById<NestedScrollView>(Resource.Id.addmileageactivity_scrollview);
            this.loader = FindViewById<ProgressBar>(Resource.Id.addmileage_load_indicator);
            // The loader is themed here as well as in ApplyThemeOnChildrenViews, so it is styled
            // even if the theme pass ran before this lookup.
            this.loader?.ApplyThemeOnProgressBar(ViewModel.Current.CompanyThemeHandler.CompanyTheme);
            this.spinnerlstMileageVehicule = FindViewById<Spinner>(Resource.Id.spinnerlstMileageVehicule);
            this.spinnerlstMileageMission = FindViewById<Spinner>(Resource.Id.spinnerLstMileageMission_addmileageactivity);

            this.txtMileageName = FindViewById<EditText>(Resource.Id.txtMileageName);
            this.txtMileageValue = FindViewById<EditText>(Resource.Id.txtMileageValue);
            this.txtMileageValueInLocalCurrency = FindViewById<EditText>(Resource.Id.txtMileageValueInLocalCurrency);
            this.txtMileageValueToReimburse = FindViewById<EditText>(Resource.Id.txtMileageValueToReimburse);
            this.txtMileageParcourueOccurence = FindViewById<EditText>(Resource.Id.txtMileageParcourueOccurence);
            this.txtMileageTotalDistance = FindViewById<EditText>(Resource.Id.txtMileageTotalDistance);
            this.txtMileageHomeDistance = FindViewById<EditText>(Resource.Id.txtMileageHomeDistance);
            this.txtMileageOccurence = FindViewById<EditText>(Resource.Id.txtMileageOccurence);
            this.txtMileageDescriprion = FindViewById<EditText>(Resource.Id.txtMileageDescriprion);
            this.txtAttachedFilesCount = FindViewById<TextView>(Resource.Id.txtAttachedFilesCount);

            this.viewShowTag = FindViewById<LinearLayout>(Resource.Id.viewShowTag);
            this.txtTagsCount = FindViewById<TextView>(Resource.Id.txtTagsCount);

            this.checkBoxHasMileageHomeDistance = FindViewById<CheckBox>(Resource.Id.checkBoxHasMileageHomeDistance);
            this.viewBillable = FindViewById<RelativeLayout>(Resource.Id.viewBillable);
            this.btnAddVehicle = FindViewById<ImageButton>(Resource.Id.btnAddVehicule);
            this.dateMileageFrom = FindViewById<LinearLayout>(Resource.Id.dateMileageFrom);
            this.lblDateMileageFrom = FindViewById<TextView>(Resource.Id.lblDateMileageFrom);
            this.BtnMileageFrom = FindViewById<EditText>(Resource.Id.BtnMileageFrom);
            this.lblDateMileageTo = FindViewById<TextView>(Resource.Id.lblDateMileageTo);
            this.BtnMileageTo = FindViewById<EditText>(Resource.Id.BtnMileageTo);
            this.txtUniteDistanceParcour = FindViewById<TextView>(Resource.Id.txtUniteDistanceParcour);
            this.txtUniteDistanceTotale = FindViewById<TextView>(Resource.Id.txtUniteDistanceTotale);
            this.txtUnitMileageWorkHomeDistance = FindViewById<TextView>(Resource.Id.txtUnitMileageWorkHomeDistance);
            this.txtUniteCurrency = FindViewById<TextView>(Resource.Id.txtUniteCurrency);
            this.unitCurrencyLabelToReimburse = FindViewById<TextView>(Resource.Id.unitCurrencyLabelToReimburse);
            this.txtLocalCurrency = FindViewById<TextView>(Resource.Id.txtLocalCurrency);
            this.txtCoworkersCount = FindViewById<TextView>(Resource.Id.txtcoworkercount);
            this.lblProject = FindViewById<TextView>(Resource.Id.lblProject);
            this.lblMileageName = FindViewById<TextView>(Resource.Id.lblMileageName);
            this.lblMileageValue = FindViewById<TextView>(Resource.Id.lblMileageValue);
            this.lblMileageValueToReimburse = FindViewById<TextView>(Resource.Id.lblMileageValueToReimburse);
            this.lblWorkHomeDistance = FindViewById<TextView>(Resource.Id.lblWorkHomeDistance);
            this.lblmileageCalculationDetails = FindViewById<TextView>(Resource.Id.txtmileageCalculationDetails);
            this.lblDistanceAugmentedAlert = FindViewById<TextView>(Resource.Id.lblDistanceIncreasedAlert);
            this.lblMissionOrderTripChangedAlert = FindViewById<TextView>(Resource.Id.lblMissionOrderTripChangedAlert);
            this.lblElectricalMileageIncreaseAlert = FindViewById<TextView>(Resource.Id.lblElectricalMileageIncreaseAlert);

            this.imgMileageValueExplanation = FindViewById<ImageView>(Resource.Id.imgMileageValueExplanation);
            this.imgWorkHomeDistance = FindViewById<ImageView>(Resource.Id.imgWorkHomeDistance);
            this.imgWorkHomeDistanceHelp = FindViewById<ImageView>(Resource.Id.imgWorkHomeDistanceHelp);
            this.imgCompensationHelp = FindViewById<ImageView>(Resource.Id.imgCompensationHelp);
            this.viewMileageDescription = FindViewById<LinearLayout>(Resource.Id.viewMileageDescription);
            this.linearLayoutCheckHasMileageHomeDistance = FindViewById<LinearLayout>(Resource.Id.linearLayoutCheckHasMileageHomeDistance);
            this.layoutMileageHomeDistance = FindViewById<LinearLayout>(Resource.Id.layoutMileageHomeDistance);
            this.layoutWorkHomeDistance = FindViewById<LinearLayout>(Resource.Id.layoutWorkHomeDistance);
            this.compensationLayout = FindViewById<LinearLayout>(Resource.Id.compensation_layout);
            this.compensationHelpLayout = FindViewById<LinearLayout>(Resource.Id.compensation_help_layout);
            this.readOnlyIndicator = FindViewById<ExpandableTextView>(Resource.Id.indicator_read_only);
            // Title for the read-only banner. SetUpView fills in its details, and
            // ShowHideRuleNotification reuses the same view for rule and credit notices.
            this.readOnlyIndicator.TitleText = ViewModel.Current.Localization.GetLocalizedString("invoice.readOnly.title");
            this.pb = FindViewById<TextView>(Resource.Id.txtProgressBar);
            this.layoutLocalCurrency = FindViewById<TableRow>(Resource.Id.layout_local_currency);
            this.viewCoworkers = FindViewById<LinearLayout>(Resource.Id.viewCoworkers);
            this.layoutAttachedFiles = FindViewById<LinearLayout>(Resource.Id.layoutAttachedFiles);
            this.mileageStepsLayout = FindViewById<TableRow>(Resource.Id.mileage_steps_layout);
            this.stepsRecyclerView = FindViewById<RecyclerView>(Resource.Id.recyclerRowSteps);
            this.viewVehicle = FindViewById<LinearLayout>(Resource.Id.viewVehicule);
            this.viewOccurence = FindViewById<LinearLayout>(Resource.Id.viewOccurence);
            this.viewDistancePerOccurence = FindViewById<LinearLayout>(Resource.Id.view_distance_per_occurence);
            this.viewMileageTitle = FindViewById<LinearLayout>(Resource.Id.view_new_mileage_title);

            // The first child of the activity's content frame is the root of the addmileage
            // layout; localizing and theming it covers every text view in the form at once.
            this.rootLayout = (ViewGroup)((ViewGroup)FindViewById(Android.Resource.Id.Content)).GetChildAt(0);

            this.rootLayout.LocalizeEditText();
            this.rootLayout.LocalizeTextViews();
            this.rootLayout.SetFontAndApplyTheme(this);

            // Every edit of the total distance re-evaluates the increased or decreased distance
            // warning.
            this.txtMileageTotalDistance.TextChanged += (a, b) =>
            {
                this.CheckDistanceModifiedWarning();
            };

            // The start date row shows only when the helper reports several occurrences.
            // GetSelectedDateAsArray reads this visibility to choose between one date and two.
            this.txtMileageOccurence.TextChanged += (a, b) =>
            {
                this.dateMileageFrom.Visibility = this.mileage.IsMultiOccurence() ? ViewStates.Visible : ViewStates.Gone;
            };

            // Adding a vehicle needs a connection; the new vehicle comes back in OnActivityResult
            // under vehicleRequestCode.
            this.btnAddVehicle.Click += (a, b) =>
            {
                if (this.IsOnline())
                {
                    var activityAddVehlice = new Intent(this, typeof(AddVehicleActivity));
                    this.StartActivityForResult(activityAddVehlice, com.quadeVo.Constants.vehicleRequestCode);
                }
                else
                    this.mileage.ShowOfflineToast();
            };

            // The add-vehicle button is hidden when the company settings block adding personal
            // vehicles.
            this.btnAddVehicle.Visibility = Bratera.Helpers.SettingsHelpers.ShouldBlockAddPersonalVehicles(ViewModel.Current.User.CompanyConfigurationSettings) ? ViewStates.Gone : ViewStates.Visible;

            // Offline, only a toast appears and the checkbox keeps its new state without any
            // recompute. Online, the distance row follows the checkbox, the distance field is
            // filled or cleared, and the mileage is recomputed.
            this.checkBoxHasMileageHomeDistance.CheckedChange += async (o, e) =>
            {
                if (this.IsOnline())
                {
                    // When unchecked, the default leaves the distance row Invisible, so it keeps
                    // its space in the layout.
                    this.SetLayoutVisibility(this.layoutMileageHomeDistance, this.checkBoxHasMileageHomeDistance.Checked);
                    if (this.checkBoxHasMileageHomeDistance.Checked)
                    {
                        // When the helper returns no distance, the field is left unchanged.
                        var distance = this.mileage.GetMileageExpensesWorkHomeDistance();
                        // A claim that holds its own home-work distance keeps it; otherwise the field
                        // is filled from the user's default, a missing default becoming 0.
                        if (distance.HasValue)
                            this.txtMileageHomeDistance.Text = ViewModel.Current.TryProcessDecimalToString(
                            this.mileage.CheckHasWorkHomeDistanceValue() ? distance.Value :
                            MileageHelpers.GetUserDefaultWorkHomeDistance(ViewModel.Current.User.UserConfigurationSettings)
                            .GetValueOrDefault());
                    }

                    // Unchecking sets the home-work distance to 0 before the recompute, so the
                    // deduction no longer counts.
                    if (!this.checkBoxHasMileageHomeDistance.Checked)
                        this.txtMileageHomeDistance.Text = ViewModel.Current.TryProcessDecimalToString(0);

                    // The recompute runs before the rule check, so the rules see the updated
                    // amount.
                    await this.mileage.ComputeMileage();
                    this.mileage.CheckMileageRules(this.context.SelectedSpinnerCustomFieldValuesDic);
                }
                else
                    this.mileage.ShowOfflineToast();
            };

            // The MISSION_ID extra must hold a GUID string, or the Guid constructor throws.
            if (this.Intent.HasExtra("MISSION_ID"))
            {
                var missionId = new Guid(this.Intent.GetStringExtra("MISSION_ID"));
                this.missionFromIntent = ViewModel.Current.ExtendedMissions.FirstOrDefault(m => m.Id == missionId);
            }

            // Read once here, before GetItemAndFillForm can need it as a fallback.
            this.creditMileage = this.GetDeserializedCreditInvoice();

            this.imgMileageValueExplanation.Click += (a, b) =>
            {
                string message;

                // When a compensation message applies, the dialog shows its title and the
                // compensation amounts in both currencies; otherwise it shows a plain note about
                // adjusted values with a single close choice.
                if (ViewModelHelpers.ShouldShowMileageCompensationMessage(this.mileage))
                {
                    string title = ViewModel.Current.Localization.GetLocalizedString("mileage.popup.compensation.title");
                    message = this.mileage.GetMileageCompensationMessage(this.mileage.CompensationAmount, this.mileage.CompensationAmountInLocalCurrency);
                    com.quadeVo.ViewExtensions.DisplayConfirmDialog(title, NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("choice.close"), message, NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("choice.moreDetails"),
                             (bool ok) =>
                             {
                                 // When the dialog reports false, a help article on the mileage
                                 // calculation opens in the browser.
                                 if (!ok)
                                 {
                                     ViewModel.NavigationService.NavigateToBrowser(
                                   new Uri("https://help.example/hc/fr/articles/mileage-calculation"), false);
                                 }
                             });
                    return;
                }
                else
                {
                    message = ViewModel.Current.Localization.GetLocalizedString("mileage.popup.adjustingValues.message");
                    com.quadeVo.ViewExtensions.DisplayConfirmDialog(null, NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("choice.close"), message, null, (bool ok) => { });
                    return;
                }
            };

            this.imgWorkHomeDistance.Click += (a, b) => {
                // Compensated mileages get their own message; the other message names the user's
                // local currency.
                var message = this.mileage.IsCompensated ? NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("mileage.popup.workHomeDistance.Compensation.message") :
                    NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("mileage.popup.workHomeDistance.message", ViewModel.Current.User.GetLocalCurrency());
                com.quadeVo.ViewExtensions.DisplayAlertDialog(null, NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("choice.ok"), message, null);
            };

            this.imgCompensationHelp.Click += (a, b) =>
            {
                ViewModel.Current.DisplayCompensationHelp();
            };

            this.imgWorkHomeDistanceHelp.Click += (a, b) =>
            {
                ViewModel.Current.DisplayWorkHomeDistanceHelpMessage(this);
            };

            // Tapping the label flips the checkbox, which runs the same CheckedChange handler as
            // tapping the box itself.
            this.lblWorkHomeDistance.Click += (a, b) =>
            {
                this.checkBoxHasMileageHomeDistance.Checked = !this.checkBoxHasMileageHomeDistance.Checked;
            };

            this.viewCoworkers.Click += (a, b) =>
            {
                // The current selection is copied into the shared list that the coworker screen
                // reads. RefreshCoworkers merges the result back after CoworkerRequestCode
                // returns.
                if (!this.mileage.SelectedContacts.IsNullOrEmpty())
                    ViewModel.SelectedCoworkersFromXamlForms = new List<Guest>(this.mileage.SelectedContacts);
                else
                    ViewModel.SelectedCoworkersFromXamlForms = new List<Guest>();
                
                var intent = new Intent(this, typeof(CoWorkerListActivity));
                intent.PutExtra("invoiceId", this.item.Id.ToString());
                this.StartActivityForResult(intent, com.quadeVo.Constants.CoworkerRequestCode);
            };

            this.layoutAttachedFiles.Click += (a, b) =>
            {
                this.NavigateToAttachedFilesActivity("NoteDeFraisPortable.Model.Invoice");
            };

            this.viewShowTag.Click += (a, b) => {
                this.ShowTagsListPopup();
            };

            // Calculation details need a connection. SetMileageExpenses gets true when the invoice
            // is editable, and its result, the currency label text and the helper's details text
            // go to the details page.
            this.lblmileageCalculationDetails.Click += async (a, b) =>
            {
                if (this.context == null)
                {
                    throw new ArgumentNullException($"{nameof(context)}");
                }
                if (this.IsOnline())
                {
                    var mileageExpenses = await this.mileage?.SetMileageExpenses(!this.invoice.IsReadOnly);
                    this.NavigateToMileageCalculationDetailsPage(mileageExpenses, this.txtUniteCurrency.Text, this.mileage?.GetMileageCalculationDetails());
                }
                else
                    this.mileage.ShowOfflineToast();
            };
        }

        private void InitStepsRecyclerView(bool isReadOnly)
        {
            // The adapter works on the helper's live step list. Its rows are editable unless
            // isReadOnly, and it reports row actions back to this activity.
            this.stepAdapter = new StepAdapter(this, this.stepsRecyclerView, this.tripStepHelper.PerdiemOrMileageTripSteps, this, true, !isReadOnly, this.tripStepHelper);
            this.stepsRecyclerView.SetAdapter(this.stepAdapter);
            
            this.recyclerLinearLayoutManager = new LinearLayoutManager(this, AndroidX.RecyclerView.Widget.RecyclerView.Vertical, false);
            this.stepsRecyclerView.SetLayoutManager(this.recyclerLinearLayoutManager);
            // Nested scrolling is off so the outer NestedScrollView scrolls the whole form, steps
            // included. HasFixedSize is false because steps are added and removed.
            this.stepsRecyclerView.NestedScrollingEnabled = false;
            this.stepsRecyclerView.HasFixedSize = false;
            this.RefreshStepsRecyclerView();
        }

        private void SetLayoutVisibility(LinearLayout layout, bool visibility, bool shouldDisapper = false)
        {
            // true gives Visible. false gives Gone when shouldDisapper is set, which frees the
            // space, and Invisible otherwise, which keeps it.
            layout.Visibility = visibility ? ViewStates.Visible : shouldDisapper ? ViewStates.Gone : ViewStates.Invisible;
        }

        public void NavigateToAutoCompletePage(string addressToComplete, string sourceLocation)
        {
            // With no source location, a new Destination step is appended to the list before the
            // picker opens. The vehicle type sent along comes from the vehicle currently selected
            // in the spinner.
            var intent = new Intent(this, typeof(MileageAutoCompleteActivity));
            if (string.IsNullOrWhiteSpace(sourceLocation))
            {
                var trip = new NoteDeFraisPortable.Model.PerDiem.TripStep();
                var mileageTripStep = new PerdiemOrMileageTripStep("Destionation", TripStepPostionEnum.Destination, trip);
                this.mileageTripSteps.Add(mileageTripStep);
            }
            intent.PutExtra("AddressAutoComplete", addressToComplete);
            intent.PutExtra("LocationAutoComplete", sourceLocation);
            intent.PutExtra("IsForPerdiem", false);
            intent.PutExtra("VehicleType", ViewModel.Current.GetVehicleType((Vehicle)this.mileage.VehicleSp.SelectedItem).ToString());
            this.StartActivity(intent);
        }

        public void OpenCurrencyToSelector()
        {
            // The shared country selector reads this flag: true here for the arrival side, false
            // in OpenCurrencyFromSelector for the departure side.
            ViewModel.IsArrivalCountryFromXamlForms = true;
            Intent arrivalCountryActivity = new Intent(this, typeof(CountrySelectorActivity));
            this.StartActivity(arrivalCountryActivity);
        }

        public void OpenCurrencyFromSelector()
        {
            ViewModel.IsArrivalCountryFromXamlForms = false;
            Intent arrivalCountryActivity = new Intent(this, typeof(CountrySelectorActivity));
            this.StartActivity(arrivalCountryActivity);
        }

        public void HideOrShowMileageValueExplanationMessage()
        {
            // The explanation icon shows when either the compensation message or the
            // adjusted-values message applies, and the compensation layout then becomes clickable.
            // The help layout appears only for compensation. TranslationX of 8 is in pixels.
            if (ViewModelHelpers.ShouldShowMileageCompensationMessage(this.mileage) || ViewModelHelpers.ShouldShowAdjustingMileageValuesMessage(this.invoice))
            {
                this.imgMileageValueExplanation.Visibility = ViewStates.Visible;
                this.imgMileageValueExplanation.TranslationX = 8;
                this.compensationLayout.Clickable = true;
                this.compensationLayout.Enabled = true;
                this.compensationLayout.FocusableInTouchMode = true;

                if (ViewModelHelpers.ShouldShowMileageCompensationMessage(this.mileage))
                {
                    this.compensationHelpLayout.Visibility = ViewStates.Visible;
                    this.compensationHelpLayout.TranslationX = 8;
                }
            }
            else
            {
                // When neither message applies, the icon and the help layout are both removed from
                // the layout.
                this.compensationHelpLayout.Visibility = ViewStates.Gone;
                this.imgMileageValueExplanation.Visibility = ViewStates.Gone;
            }
        }

        private void HideOrShowWorkHomeDistanceWarning()
        {
            // Invisible rather than Gone, so the row's layout does not shift when the warning
            // toggles.
            this.imgWorkHomeDistance.Visibility = this.mileage.IsWorkHomeDistanceWarningVisible() ? ViewStates.Visible : ViewStates.Invisible;
        }

        private async void SetUpView()
        {
            // item is loaded by InitLocalItem before it is cast below. Since this method is async
            // void, callers such as OnStart continue once this first await yields, before the rest
            // of the setup has run.
            await this.InitLocalItem(false);
            this.InvalidateOptionsMenu();

            this.invoice = this.item as Invoice;

            // An analytics event marks the start of a new mileage, tagged with the invoice id.
            if (context.IsNewItem)
            {
                ViewModel.Current.Device.AppCenterTrackEvent("Mileage.Add.Start", new Dictionary<string, string> { { "invoiceId", this.invoice?.Id.ToString() } });
            }

            // A read-only invoice shows the banner with the reason, while calculation details and
            // tags stay enabled so they can still be opened.
            if (this.invoice.IsReadOnly)
            {
                this.readOnlyIndicator.DetailsText = ViewModel.Current.GetWhyItemIsReadOnly(this.invoice);
                ShowHideViewIndicator(this.readOnlyIndicator, !this.readOnlyIndicator.isCollapsed, show: true);

                lblmileageCalculationDetails.Enabled = true;
                this.viewShowTag.Enabled = true;
            }

            // Existing items show their state label, coloured by the state style.
            if (!this.context.IsNewItem)
            {
                var extendedInvoice = this.invoice.ExtendedInvoice;
                var stateStyle = extendedInvoice.StateStyle;

                this.pb.Visibility = ViewStates.Visible;
                this.pb.Text = extendedInvoice.StateStr;

                this.pb.SetStateColor(stateStyle);
            }

            bool isVisible = this.mileage.CheckVisibilityWorkHomeDistance();
            // When the home-work row should not show, it is Gone rather than Invisible.
            this.SetLayoutVisibility(this.layoutWorkHomeDistance, isVisible, !isVisible);

            // A new mileage with no address picked yet starts from the user's own address.
            if (this.context.IsNewItem && ViewModel.SelectedAddress == null)
            {
                this.mileage.SetDepartureUserAddress();
            }

            // An address from the selectors is applied only when all three shared flags are set.
            // IsConnectionAvailable is forced back to true after the project setup.
            if (ViewModel.IsSetArrivalCityFromXamlForms.HasValue && ViewModel.IsConnectionAvailable && ViewModel.IsArrivalCountryFromXamlForms.HasValue)
            {
                await this.mileage.SetAddress();
            }

            // One or two dates, depending on whether the start date row is visible.
            this.context.SelectedDates = this.GetSelectedDateAsArray();

            this.SetupProject(this.invoice, this.RunOnUiThread, this.mileage?.GetMileageCountryTo(), this.mileage);
            ViewModel.IsConnectionAvailable = true;

            // The local currency row is hidden when the form's currency is the user's local one,
            // compared without case, so "eur" matches "EUR".
            if (ViewModel.Current.User.GetLocalCurrency().Equals(this.txtUniteCurrency.Text, StringComparison.OrdinalIgnoreCase))
            {
                this.layoutLocalCurrency.Visibility = ViewStates.Gone;
            }

            // The age rule is checked once at setup, then again on every start date change through
            // the handler below.
            CheckIfMileageIsOlderThanTwoYears(this.invoice);

            // Detaching first keeps repeated SetUpView runs from stacking handlers. On the first
            // run the field is null, and removing a null delegate does nothing.
            this.BtnMileageFrom.TextChanged -= this.mileageFromTextChanged;
            // A new start date re-checks the age rule, rebuilds the options menu, which depends on
            // that date, and refills the vehicle spinner for the new date range.
            this.mileageFromTextChanged = (a, b) =>
            {
                this.CheckIfMileageIsOlderThanTwoYears(this.invoice);
                this.InvalidateOptionsMenu();
                var vehicles = new List<ExtendedVehicle>();

                this.mileage?.RefreshVehicleSpinner(this.RunOnUiThread, GetMileageDateAsDateTime(this.BtnMileageFrom.Text),
                    GetMileageDateAsDateTime(this.BtnMileageTo.Text), out vehicles);
            };
            this.BtnMileageFrom.TextChanged += this.mileageFromTextChanged;

            // The billable choice is locked or unlocked according to the selected project.
            Bratera.Helpers.CustomFieldHelpers.SetReadOnlyBillableCheckBox(context.SelectedProject, context.UIContext.BillableCheckBox);

            this.RefreshCoworkers();

            // The attached files row stays visible only if the layout already showed it and the
            // invoice is not of subscription use type.
            this.layoutAttachedFiles.Visibility = this.invoice != null && !this.invoice.ExtendedInvoice.IsSubscriptionUseType() && this.layoutAttachedFiles.Visibility == ViewStates.Visible ?
                   ViewStates.Visible : ViewStates.Gone;
            this.SetAttachedFilesCount();

            // The tags row shows only when the invoice has tags.
            this.viewShowTag.Visibility = this.invoice != null && this.invoice.ExtendedInvoice != null && this.invoice.ExtendedInvoice.HasTags ?
                    ViewStates.Visible : ViewStates.Gone;
            this.SetTagsCount();

            // An editable credit blocks new vehicles, rebuilds the step list as read-only and lets
            // the helper enable the fields a credit may change.
            if (!this.invoice.IsReadOnly && this.invoice.GetIsCredit())
            {
                this.btnAddVehicle.Enabled = false;
                this.InitStepsRecyclerView(true);
                this.mileage.EnableSpecificFieldsForCreditMileageIfNeeded();
            }

            // Must run after the views above have been shown or hidden.
            this.SetIndicatorForMandatoryFields();
        }

        protected async override void OnStart()
        {
            base.OnStart();

            // SetUpView is not awaited, so the analytics event and the offline check run as soon
            // as its first await yields.
            this.SetUpView();

            ViewModel.Current.Device.AppCenterTrackEvent("AddMileageActivity.OnStart", new Dictionary<string, string> { { "invoiceId", this.item?.Id.ToString() } });

            // Starting without a connection puts the form in read-only mode.
            if (!this.mileage.IsOnline())
                this.SetOfflineMode(true);
        }

        private void SetOfflineMode(bool isOffline)
        {
            // The form is read-only when offline or when the item itself is read-only. Coworkers
            // and attached files are enabled again afterwards so they can still be viewed.
            this.SetReadOnlyMode(isOffline || item.IsReadOnly);
            this.viewCoworkers.Enabled = true;
            this.layoutAttachedFiles.Enabled = true;
        }

        public override void ConnectivityChanged(object sender, Xamarin.Essentials.ConnectivityChangedEventArgs e)
        {
            base.ConnectivityChanged(sender, e);
            ViewModel.Current.Device.AppCenterTrackEvent("AddMileageActivity.ConnectivityChanged", new Dictionary<string, string> {
                { "Switched connectivity - State : ", NetworkAccess == NetworkAccess.None? "offline": "online"
                }
            });

            // Losing the connection hides the keyboard, makes the form read-only and shows a
            // toast. Regaining it leaves offline mode and runs SetUpView again, which detaches the
            // old start-date handler first.
            if (NetworkAccess == NetworkAccess.None)
            {
                this.HideKeyboardIfDisplayed();
                this.SetOfflineMode(true);
                this.mileage.ShowOfflineToast();
                return;
            }
            this.SetOfflineMode(false);
            this.SetUpView();
        }

        private void CheckDistanceModifiedWarning()
        {
            string message = null;
            // The increased warning is checked first and wins when both apply. It is shown in
            // orange and the decreased one in blue, with the text carrying the auto-computed
            // distance and its unit. With neither, or with no helper yet, the label is Gone.
            if (this.mileage != null)
            {
                if (this.mileage.CheckHasIncreasedDistanceWarning())
                {
                    message = "mileage.distanceIncreasedWarning.description";
                    this.lblDistanceAugmentedAlert.SetTextColor(Color.DarkOrange);
                }
                else if (this.mileage.CheckHasDecreasedDistanceWarning())
                {
                    message = "mileage.distanceDecreasedWarning.description";
                    this.lblDistanceAugmentedAlert.SetTextColor(Color.Blue);
                }
            }

            if (message != null)
            {
                this.lblDistanceAugmentedAlert.Text = ViewModel.Current.Localization.GetLocalizedString(message, this.mileage.GetAutoComputedDistance(), this.mileage.UnitDistanceLabel.Text);
                this.lblDistanceAugmentedAlert.Enabled = true;
                this.lblDistanceAugmentedAlert.Visibility = ViewStates.Visible;
            }
            else
            {
                this.lblDistanceAugmentedAlert.Enabled = false;
                this.lblDistanceAugmentedAlert.Visibility = ViewStates.Gone;
            }
        }

        private void CheckMissionOrderTripChangedWarning()
        {
            // Shown only when mission-order checks are active and the mileage trip differs from
            // the mission order's trip.
            if (ViewModel.Current.ShouldCheckMissionOrderSyncValidity() && MileageHelpers.IsMileageTripDifferentFromMissionOrderTrip(null, this.mileage))
            {
                this.lblMissionOrderTripChangedAlert.Text = ViewModel.Current.Localization.GetLocalizedString("missionOrder.tripChanged.message");
                this.lblMissionOrderTripChangedAlert.SetTextColor(Color.DarkOrange);
                this.lblMissionOrderTripChangedAlert.Enabled = true;
                this.lblMissionOrderTripChangedAlert.Visibility = ViewStates.Visible;
            }
            else
            {
                this.lblMissionOrderTripChangedAlert.Enabled = false;
                this.lblMissionOrderTripChangedAlert.Visibility = ViewStates.Gone;
            }
        }

        private void SetIndicatorForMandatoryFields()
        {
            // These four containers are always marked mandatory; the title is marked only when its
            // field state for the category and selected country requires it.
            this.viewVehicle.SetMandatoryIndicator();
            this.viewProject.SetMandatoryIndicator();
            this.viewOccurence.SetMandatoryIndicator();
            this.viewDistancePerOccurence.SetMandatoryIndicator();
            com.quadeVo.ViewExtensions.SetMandatoryIndicatorIfNeeded(ViewModel.Current.FieldState(
                                                                    this.context.SelectedCategory,
                                                                    this.context.SelectedCountry,
                                                                    "InvoiceTitle", null), this.viewMileageTitle);
        }

        /// <summary>
        /// Dates come from the date button texts, and text that does not parse becomes the current
        /// time. With no helper yet the mileage counts as single occurrence.
        /// </summary>
        public List<ExtendedVehicle> GetAssignablesVehicles(Guid? vehicleId, bool isReadOnly)
            => ViewModel.Current.GetAssignableVehicles(vehicleId, this.RunOnUiThread, this.GetMileageDateAsDateTime(this.BtnMileageFrom.Text),
                this.GetMileageDateAsDateTime(this.BtnMileageTo.Text), this.mileage?.IsMultiOccurence() ?? false, isReadOnly);

        protected override void OnDestroy()
        {
            // Shared navigation collections are cleared before the base teardown.
            ViewModel.Current.ResetNavigationCollections();
            base.OnDestroy();
        }

        private void RefreshCoworkers()
        {
            // The coworker list is rebuilt from the coworker screen's selection, the invoice's
            // guests and the current selection. The count label and the rules are then updated
            // from that list.
            if (item is Invoice invoice)
            {
                this.mileage.SelectedContacts = ViewModel.Current.GetSelectedCoworkers(ViewModel.SelectedCoworkersFromXamlForms,
                invoice.GetGuests(), this.mileage.SelectedContacts);
            }

            this.txtCoworkersCount.Text = ViewModel.Current.CoworkersCountStr(this.mileage.SelectedContacts);

            this.mileage.CheckMileageRules(this.context.SelectedSpinnerCustomFieldValuesDic);
        }

        private void CheckIfMileageIsOlderThanTwoYears(Invoice invoice)
        {
            // Credits are skipped. An editable mileage whose start date is more than two years
            // back shows a message and is forced read-only; otherwise read-only follows the
            // invoice, so moving the date back into range restores editing.
            if (invoice != null && !ViewModel.Current.IsMileageCredit(invoice))
            {
                var mileageDate = this.GetMileageDateAsDateTime(this.BtnMileageFrom.Text);
                if (!invoice.IsReadOnly && MileageMobileHelpers.IsMileageOlderThan2Years(mileageDate))
                {
                    ViewModel.Current.DisplayMileageReadOnlyMessage(this);
                    this.mileage.SetReadOnlyMode(true);
                }
                else
                {
                    this.mileage.SetReadOnlyMode(invoice.IsReadOnly);
                }
            }
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            base.OnCreateOptionsMenu(menu);
            // New items get only the base menu. Existing items get the invoice menu, which depends
            // on the start date, so date changes invalidate the menu.
            if (!this.context.IsNewItem)
            {
                var mileageDate = this.GetMileageDateAsDateTime(this.BtnMileageFrom.Text);
                (this.item as Invoice).ToInvoiceMenu(menu, mileageDate);
            }
            return true;
        }

        protected async override Task<ValidationResult> TryProcessForm(bool editMode, bool shouldCheckDuplicatedInvoices, bool ignoreVATValidation = false, bool saveAndSubmit = false, bool ignoreCIFNIFValidation = false, bool missionOrderTripWarningAlertAccepted = false)
        {


            // GetCustomFields builds the custom field values and also returns, through its out
            // parameter, the maps location flag and id that TryProcessFrom needs. Analytics are
            // sent only on success: "Mileage.Add" for new items, "Mileage.Add.Save" on every save.
            var result = await this.mileage.TryProcessFrom(
                                    this.RunOnUiThread,
                                    editMode,
                                    ViewModel.Current.GetCustomFields(this.context.GetVisibleCustomFields(),
                                                                      this.context.SelectedCustomFieldValuesObjects.GetValueFromJavaObject<CustomFieldValue>(),
                                                                      this.context.SelectedSpinnerCustomFieldValuesDic,
                                                                      this.item as NoteDeFraisPortable.Model.Invoice,
                                                                      out Tuple<bool?, Guid?> locationFromMaps),
                                    locationFromMaps, this, missionOrderTripWarningAlertAccepted);
            if (result.IsSuccess)
            {
                var props = new Dictionary<string, string>() { { "invoiceId", this.invoice?.Id.ToString() } };

                if (context.IsNewItem)
                {
                    ViewModel.AppCenterTrackEvent("Mileage.Add", props);
                }

                ViewModel.AppCenterTrackEvent("Mileage.Add.Save", props);
            }

            return result;
        }

        protected override bool ShowReturnConfirmation()
        {

            // Needed only as the out argument of GetCustomFields; its value is not used here.
            Tuple<bool?, Guid?> locationFromMaps;

            var customFieldValues = ViewModel.Current.GetCustomFields(
                 this.context.GetVisibleCustomFields(),
                 this.context.SelectedCustomFieldValuesObjects.GetValueFromJavaObject<CustomFieldValue>(),
                 this.context.SelectedSpinnerCustomFieldValuesDic,
                 item as NoteDeFraisPortable.Model.Invoice,
                 out locationFromMaps);

            // true, meaning ask for confirmation before leaving, when the form differs from the
            // stored mileage, with vehicles compared against the assignable list for the current
            // dates.
            return this.mileage.IsMileageModified(customFieldValues, GetAssignablesVehicles(this.invoice?.Vehicle_Id, this.invoice?.IsReadOnly ?? false));
        }

        protected override async Task<ABindableWithSyncStateAndReadOnly> GetItemAndFillForm(Guid id)
        {
            // Looks the id up among the loaded invoices and falls back to the credit invoice from
            // GetDeserializedCreditInvoice.
            var invoice = ViewModel.Current.ExtendedInvoices.FirstOrDefault(e => e.Id == id) ?? this.creditMileage;
            // The billable tri-state is settled before the helper is built with the billable
            // checkbox.
            this.ShowOrHideBillableTriState();
            // CreateMileageMobileHelper is async void and assigns mileage before its first await,
            // so the lines below can use the helper even though the form may still be filling.
            this.CreateMileageMobileHelper(invoice, false);
            this.ShowProjects();
            // The project is stored on both the context and the helper so the custom-field code
            // and the computation agree.
            this.context.SelectedProject = this.mileage.SelectedProject = ViewModel.Current.Projects.FirstOrDefault(c => c.Id == invoice?.Project_Id);
            // Only the end date is used to select custom field values at load time.
            this.context.SelectedDates = new DateTime?[] { this.GetMileageDateAsDateTime(this.BtnMileageTo.Text) };
            // Custom fields are set, filled from the invoice, then their dropdowns refreshed; each
            // callback re-runs the mileage rules.
            Bratera.Helpers.CustomFieldHelpers.SetCustomFields(invoice, this.context, this.mileage, (newInvoice, customFieldsValue, isCategoryChanged) =>
             {
                 this.ShowHideRuleNotification(invoice, context.SelectedSpinnerCustomFieldValuesDic, isCategoryChanged);
             }, ViewModel.Current);
            Bratera.Helpers.CustomFieldHelpers.FillCustomFields(invoice, this.context);
            Bratera.Helpers.CustomFieldHelpers.RefreshAllCustomFieldsDropDown(invoice, null, this.context, this.mileage, (newInvoice, customFieldsValue, isCategoryChanged) =>
            {
                this.ShowHideRuleNotification(invoice, context.SelectedSpinnerCustomFieldValuesDic, isCategoryChanged);
            }, ViewModel.Current, null);
            return invoice;
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // After a new vehicle is added and the result is Ok, it is looked up by id and
            // selected in a refreshed list of assignable vehicles. An unknown id leaves the
            // spinner unchanged.
            if (requestCode == com.quadeVo.Constants.vehicleRequestCode)
            {
                if (resultCode == Result.Ok)
                {
                    var vehicleId = data.GetStringExtra("VehicleId");
                    var newVehicle = ViewModel.Current.ExtendedVehicles.FirstOrDefault(e => e.Id == new Guid(vehicleId));
                    if (newVehicle != null)
                    {
                        this.mileage.RefreshVehicleSpinnerData(this.GetAssignablesVehicles(newVehicle.Id, this.invoice?.IsReadOnly ?? false), newVehicle);
                    }
                }
            }
            else if (requestCode == com.quadeVo.Constants.ProjectsRequestCode)
            {
                // The project is read from the shared property whatever the result code, and a
                // null project sets shouldResetProject. The dates, the billable choice and the
                // custom fields then follow the new project.
                this.context.SelectedProject = ViewModel.SelectedProjectFromXamlForms;
                this.shouldResetProject = this.context.SelectedProject == null;
                this.context.SelectedDates = this.GetSelectedDateAsArray();
                Bratera.Helpers.CustomFieldHelpers.SetBillableInvoiceOnProjectChanges(this.context);
                Bratera.Helpers.CustomFieldHelpers.SetCustomFields(item as Invoice, this.context,
                                        this.mileage, (newInvoice, customFieldsValue, isCategoryChanged) =>
                        {
                            this.ShowHideRuleNotification(invoice, context.SelectedSpinnerCustomFieldValuesDic, isCategoryChanged);
                        }, ViewModel.Current);
            }
            else if (requestCode == com.quadeVo.Constants.CoworkerRequestCode)
            {
                // Coworkers are refreshed after any return from the coworker screen, whatever the
                // result code.
                this.RefreshCoworkers();
            }
        }

        private bool IsOnline()
        {
            return ViewModel.Current.Device.GetIsNetworkConnectionAvailable(ViewModel.Current.Device.ApplicationContext);
        }

        private async void OnDateToSet()
        {
            // A new end date becomes the only selected date; custom fields and the project are
            // refreshed and the vehicle spinner is refilled for the new range.
            this.mileage.DateTo = this.dateToPicker?.Date;
            this.context.SelectedDates = new DateTime?[] { this.mileage.DateTo };
            var vehicles = new List<ExtendedVehicle>();
            Bratera.Helpers.CustomFieldHelpers.SetCustomFields(this.invoice, this.context, this.mileage, (newInvoice, customFieldsValue, isCategoryChanged) =>
            {
                this.ShowHideRuleNotification(this.invoice, context.SelectedSpinnerCustomFieldValuesDic, isCategoryChanged);
            }, ViewModel.Current);

            await this.SetUpProjectAndRefreshCustomFieldsValues(this.mileage);

            this.mileage?.RefreshVehicleSpinner(this.RunOnUiThread, GetMileageDateAsDateTime(this.BtnMileageFrom.Text),
                    GetMileageDateAsDateTime(this.BtnMileageTo.Text), out vehicles);
        }

        private async void OnDateFromSet()
        {
            // A new start date is only stored on the helper; the BtnMileageFrom text handler from
            // SetUpView does the other updates.
            this.mileage.DateFrom = this.dateFromPicker?.Date;
        }

        public async void CreateMileageMobileHelper(Invoice invoice, bool isNewItem)
        {
            // Editable invoices offer only editable missions; read-only ones list every mission so
            // the stored one can still be shown.
            var missionSepinner = new AndroidSpinner<ExtendedMission>(
                !invoice.IsReadOnly
                        ? ViewModel.Current.GetEditableMissions()
                        : ViewModel.Current.ExtendedMissions, this.spinnerlstMileageMission, invoice.IsReadOnly, this);

            // Both pickers get a calendar set to January 1 of the year from GetLastYear, since
            // Java calendar months start at 0.
            var mileageDate = Java.Util.Calendar.GetInstance(Java.Util.TimeZone.Default);
            mileageDate.Set(ViewModel.Current.GetLastYear(), 0, 1);

            this.dateToPicker = new AndroidDatePicker(this.BtnMileageTo, this, mileageDate);
            this.dateToPicker.DateChanged += OnDateToSet;

            this.dateFromPicker = new AndroidDatePicker(this.BtnMileageFrom, this, mileageDate);
            this.dateFromPicker.DateChanged += OnDateFromSet;

            // Steps are set up before the helper is built, because the helper receives the step
            // list and the step helper.
            this.tripStepHelper.SetUpTripStepsforMileage(context.IsNewItem, invoice);
            this.mileageTripSteps = this.tripStepHelper.PerdiemOrMileageTripSteps;

            var vehiclesAssignables = this.GetAssignablesVehicles(invoice?.Vehicle_Id, invoice?.IsReadOnly ?? false);
            // The helper gets a wrapper for every form widget plus callbacks into this activity
            // for rules, field states, the explanation icon, the home-work warning, project
            // visibility and the electric car alert.
            this.mileage = new MileageMobileHelpers(
                                       ViewModel.Current,
                                       invoice: invoice,
                                       new AndroidEditText(this.txtMileageName),
                                       new AndroidEditText(this.txtMileageOccurence),
                                       new AndroidEditText(this.txtMileageParcourueOccurence),
                                       new AndroidEditText(this.txtMileageHomeDistance),
                                       new AndroidEditText(this.txtMileageTotalDistance),
                                       new AndroidEditText(this.txtMileageValue),
                                       new AndroidEditText(this.txtMileageValueToReimburse),
                                       new AndroidEditText(this.txtMileageValueInLocalCurrency),
                                       cityFrom: this.cityFrom,
                                       cityTo: this.cityTo,
                                       mileageTripSteps: this.mileageTripSteps,
                                       tripStepsMobileHelper: this.tripStepHelper,
                                       new AndroidEditText(this.txtMileageDescriprion),
                                       countryFrom: this.countryFrom,
                                       countryTo: this.countryTo,
                                       this.context.UIContext.EditTextProject,
                                       vehicleSp:
                       new AndroidSpinner<ExtendedVehicle>(vehiclesAssignables, this.spinnerlstMileageVehicule, invoice.IsReadOnly, this),
                       new AndroidTextView(this.lblDateMileageFrom),
                       this.dateFromPicker,
                       new AndroidTextView(this.lblDateMileageTo),
                       this.dateToPicker,
                       missionSepinner,
                       unitDistanceLabel: new AndroidTextView(this.txtUniteDistanceParcour),
                       unitWorkHomeDistanceLabel: new AndroidTextView(this.txtUnitMileageWorkHomeDistance),
                       unitTotalDistanceLabel: new AndroidTextView(this.txtUniteDistanceTotale),
                       unitCurrencyLabel: new AndroidTextView(this.txtUniteCurrency),
                       unitCurrencyLabelToReimburse: new AndroidTextView(this.unitCurrencyLabelToReimburse),
                       new AndroidTextView(this.txtLocalCurrency),
                       billableCheckBox: this.context.UIContext.BillableCheckBox,
                       toReimBurseCheckBox: this.context.UIContext.ToReimBurseCheckBox,
                       new AndroidTextView(this.lblmileageCalculationDetails),
                       this.missionFromIntent,
                       isNewItem,
                       this.ShowHideRuleNotification,
                       checkFieldsState: this.CheckFieldsState,
                       this.HideOrShowMileageValueExplanationMessage,
                       this.HideOrShowWorkHomeDistanceWarning,
                       this.context.SelectedSpinnerCustomFieldValuesDic,
                       async (isVisible, shouldResetProject, mileage) =>
                       {
                           // Project visibility changes go through the shared custom-field code,
                           // whose callback re-runs the mileage rules.
                           await Bratera.Helpers.CustomFieldHelpers.ShowOrHideProject(isVisible, this.context, invoice, shouldResetProject, mileage, (newInvoice, customFieldsValue, isCategoryChanged) =>
                           {
                               this.ShowHideRuleNotification(invoice, context.SelectedSpinnerCustomFieldValuesDic, isCategoryChanged);
                           }, this.RunOnUiThread, ViewModel.Current, null);
                       },
                       (isVisible, mileageIncrease) =>
                       {
                           this.DisplayElectricCarIncreaseAlertIfNeeded(isVisible, mileageIncrease);
                       },
                       this.RunOnUiThread,
                       new AndroidProgressBar(this.loader),
                       this);

            // The form is filled before the checkbox is set, so the helper's home-work distance is
            // already loaded.
            await this.mileage.FillMileageForm(this.RunOnUiThread, this);

            var isChecked = this.mileage.CheckHasWorkHomeDistanceValue();
            // If this changes the state, the CheckedChange handler in InitializeWidget runs and,
            // when online, recomputes the mileage.
            this.checkBoxHasMileageHomeDistance.Checked = isChecked;

            // The step list is built last so the adapter sees the steps prepared above.
            this.InitStepsRecyclerView(invoice.IsReadOnly);
        }

        protected override void OnPostResume()
        {
            base.OnPostResume();
            // Refreshed after every resume so the rows show steps changed by other screens.
            this.RefreshStepsRecyclerView();
        }

        public void RefreshStepsRecyclerView()
        {
            // The adapter is null until a helper has been built. The mission-order warning is
            // re-evaluated on every refresh, including those from the step helper's callback.
            this.stepAdapter?.NotifyDataSetChanged();
            this.CheckMissionOrderTripChangedWarning();
        }

        protected async override Task<ABindableWithSyncStateAndReadOnly> GetNewItem()
        {
            // The new invoice gets a helper built with isNewItem true before dates, custom fields
            // and projects are set up.
            var invoice = ViewModel.Current.GetNewInvoice(false, true);
            this.ShowOrHideBillableTriState();
            this.CreateMileageMobileHelper(invoice, true);
            this.context.SelectedDates = this.GetSelectedDateAsArray();

            Bratera.Helpers.CustomFieldHelpers.SetCustomFields(invoice, this.context, this.mileage, (newInvoice, customFieldsValue, isCategoryChanged) =>
            {
                this.ShowHideRuleNotification(invoice, context.SelectedSpinnerCustomFieldValuesDic, isCategoryChanged);
            }, ViewModel.Current);

            this.ShowProjects();

            return invoice;
        }

        private DateTime?[] GetSelectedDateAsArray()
        {
            // Stores the dates on the context as a side effect. With the start row Gone, as for a
            // single occurrence, the result is { DateTo }; otherwise it is { DateFrom, DateTo }.
            if (this.dateMileageFrom.Visibility == ViewStates.Gone)
            {
                this.context.SelectedDates = new DateTime?[] { this.mileage.DateTo };
            }
            else
            {
                this.context.SelectedDates = new DateTime?[] { this.mileage.DateFrom, this.mileage.DateTo };
            }

            return this.context.SelectedDates;
        }

        private void DisplayElectricCarIncreaseAlertIfNeeded(bool isVisible, int mileageIncrease)
        {
            // The message carries the increase value given by the helper.
            if (isVisible)
            {
                this.lblElectricalMileageIncreaseAlert.Text = ViewModel.Current.Localization.GetLocalizedString("mileage.electricCarIncrease.message", mileageIncrease);
                this.lblElectricalMileageIncreaseAlert.Visibility = ViewStates.Visible;
            }
            else
                this.lblElectricalMileageIncreaseAlert.Visibility = ViewStates.Gone;
        }

        private DateTime GetMileageDateAsDateTime(string dateMileage)
        {
            // Text that does not parse, such as an empty field, falls back to the current time.
            var dateMileageFrom = dateMileage.TryFromLocalizedShortDateString();
            return dateMileageFrom.HasValue ? dateMileageFrom.GetValueOrDefault() : DateTime.Now;
        }

        private void ShowProjects()
        {
            // The click handler is attached only if online at the time of the call; offline, a
            // toast is shown and tapping the project field does nothing.
            if (this.IsOnline())
            {
                this.context.UIContext.EditTextProject.TextClicked += () =>
                {
                    var intent = new Intent(this, typeof(ProjectSelectorActivity));
                    var mileageDateTo = this.GetMileageDateAsDateTime(this.BtnMileageTo.Text);
                    // The selector's start date falls back to the end date when the helper has
                    // none.
                    var mileageDateFrom = this.mileage.GetMileageStartDate() ?? mileageDateTo;

                    ViewModel.SelectedProjectFromXamlForms = this.context.SelectedProject;
                    intent.PutExtra("DateMileageFrom", mileageDateFrom.ToLocalizedShortDateString());
                    intent.PutExtra("DateMileageTo", mileageDateTo.ToLocalizedShortDateString());
                    // Selected custom field values travel to the project selector as a
                    // binary-serialized string.
                    intent.PutExtra("SelectedCustomFieldValues", this.context.GetSelectedCustomFieldValues()?.ToSerializedString(SerializationType.Binary));

                    this.StartActivityForResult(intent, com.quadeVo.Constants.ProjectsRequestCode);
                };
            }
            else
                this.mileage.ShowOfflineToast();
        }

        private void ShowOrHideBillableTriState()
        {
            // With tri-state billable off, the undefined choice is hidden and the billable
            // checkbox is unchecked.
            if (ViewModel.Current.IsTriStateBillableFlagActive())
            {
                this.billableUndefined.Visibility = ViewStates.Visible;
            }
            else
            {
                this.billableUndefined.Visibility = ViewStates.Gone;
                this.context.UIContext.BillableCheckBox.SetChecked(false);
            }
        }

        public void ShowHideRuleNotification(RulesResult result)
        {
            // The rules result sets the banner's colour and text. For a credit, the title, details
            // and background are then replaced and the banner is forced to show.
            this.SetRuleBackgroundColor(result, this.readOnlyIndicator, !this.readOnlyIndicator.isCollapsed);
            this.SetRulesNotification(result, this.readOnlyIndicator);

            if (this.invoice.GetIsCredit())
            {
                this.readOnlyIndicator.TitleText = ViewModel.Current.Localization.GetLocalizedString("mileage.credit.notification.title");
                this.readOnlyIndicator.DetailsText = ViewModel.Current.Localization.GetLocalizedString("mileage.credit.notification.details");
                readOnlyIndicator.SetBackgroundResource(Resource.Drawable.invoice_credit_indicator_background);
                ShowHideViewIndicator(this.readOnlyIndicator, !this.readOnlyIndicator.isCollapsed, show: true);
            }
        }

        public void CheckFieldsState()
        {
            // Description, title, coworkers and attached files are shown or hidden from field
            // states for the category and destination country.
            this.ShowHideFields(ViewModel.Current.FieldState(this.context.SelectedCategory, this.mileage.GetMileageCountryTo(), "InvoiceDescription", null), this.viewMileageDescription);
            this.ShowHideFields(ViewModel.Current.FieldState(this.context.SelectedCategory, this.mileage.GetMileageCountryTo(), "InvoiceTitle", null), this.txtMileageName, this.lblMileageName);
            this.ShowHideFields(ViewModel.Current.FieldState(this.context.SelectedCategory, this.mileage.GetMileageCountryTo(), "InvoiceHasCoworkers", null), this.viewCoworkers);
            this.ShowHideFields(ViewModel.Current.FieldState(this.context.SelectedCategory, this.mileage.GetMileageCountryTo(), "AttachedFiles", null), this.layoutAttachedFiles);
        }

        protected override void ShowHideRuleNotification(Invoice invoice, Dictionary<Guid, CustomFieldValue> customFieldValues = null, bool shouldSetValueOnFlatRateRule = false)
        {
            // The parameters are not used; the rules are re-run by the helper with the current
            // dropdown values.
            mileage.CheckMileageRules(context.SelectedSpinnerCustomFieldValuesDic);
        }

        public void TryAddStep(int position)
        {
            // The new step's default country is set, and the list scrolls to the last index
            // whatever position was given; with 4 steps after the add, the target is 3. When
            // adding is refused, a toast appears only if offline.
            if (this.tripStepHelper.CanAddNewStep(true, this.mileage.IsOnline()))
            {
                this.tripStepHelper.TryAddNewStep(position);
                var targetPosition = this.tripStepHelper.PerdiemOrMileageTripSteps.Count - 1;// Last Position
                this.tripStepHelper.SetDefaultCountry(targetPosition);
                this.RefreshStepsRecyclerView();
                this.ScrollToPosition(targetPosition);
            }
            else
            {
                if (!this.mileage.IsOnline())
                    this.mileage.ShowOfflineToast();
            }
        }

        public async Task TryDeleteStep(int position)
        {
            // Online and in range, the step is deleted, the route distance is fetched again and
            // the remaining steps are revalidated. The scroll goes to the previous row, and for
            // position 0 the target of -1 is ignored by ScrollToPosition.
            if (this.mileage.IsOnline() && position < this.tripStepHelper.PerdiemOrMileageTripSteps.Count)
            {
                this.tripStepHelper.TryDeleteStep(position, true);
                await this.mileage.GetDistanceFromGoogleMaps();
                this.tripStepHelper.RevalidateStepInfo(this.tripStepHelper.PerdiemOrMileageTripSteps);
                this.RefreshStepsRecyclerView();
                this.ScrollToPosition(position - 1);
            }
            else if (!this.mileage.IsOnline())
                this.mileage.ShowOfflineToast();
        }

        public void SetStepPlace(int position)
        {
            // Records the step so OnResume can apply the picked address. The step's stored map
            // data goes to the picker serialized, or null when the step has none. The vehicle type
            // is always MileageExpenses here.
            if (this.IsOnline() && position < this.mileageTripSteps.Count
                && position >= 0)
            {
                this.activeTripStepPosition = position;
                var location = this.mileageTripSteps[position]?.TripStep?.GoogleMapsData;
                var intent = new Intent(this, typeof(MileageAutoCompleteActivity));
                intent.PutExtra("AddressAutoComplete", location?.ToSerializedString(SerializationType.Binary));
                intent.PutExtra("LocationAutoComplete", string.Empty);
                intent.PutExtra("IsForPerdiem", false);
                intent.PutExtra("VehicleType", VehicleType.MileageExpenses.ToString());
                this.StartActivity(intent);
            }
            else
                this.mileage.ShowOfflineToast();
        }

        public void SetStepDate(int position)
        {

        }
        public void SetCountry(int position)
        {
            // Records the step and marks the pick as departure side; OnResume applies
            // ViewModel.SelectedAddress to that step.
            if (this.IsOnline())
            {
                this.activeTripStepPosition = position;
                ViewModel.IsArrivalCountryFromXamlForms = false;
                Intent arrivalCountryActivity = new Intent(this, typeof(CountrySelectorActivity));
                this.StartActivity(arrivalCountryActivity);
            }
            else
                this.mileage.ShowOfflineToast();
        }

        public void ScrollToPosition(int position)
        {
            // Positions outside the list are ignored. Posting runs the outer scroll after pending
            // layout, to the list's top plus one row height per position; with Top 600, rows of 72
            // px and position 2, y is 744.
            if (position > intialTripStepPosition && position < this.mileageTripSteps.Count)
            {
                this.stepsRecyclerView.GetLayoutManager().SmoothScrollToPosition(this.stepsRecyclerView, null, position);
                this.scrollView.Post(() =>
                {
                    this.scrollView.SmoothScrollTo(0, this.stepsRecyclerView.Top
                                                  + (position * StepAdapter.ActualStepRowHeight(ApplicationContext, com.quadeVo.Constants.MileageStepHeightDp)));
                });

            }
        }

        public void OnChildViewAttachedToWindow(View view)
        {
            // Redraws the list each time a row is attached, so rows are drawn as they come into
            // the non-scrolling list.
            this.stepsRecyclerView.Invalidate();
        }

        public void OnChildViewDetachedFromWindow(View view)
        {

        }
    }
}
