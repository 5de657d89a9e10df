/*
 * Drives a mileage expense form: it holds the form's controls, the invoice being edited and the
 * last computed mileage figures, and keeps them in step. The constructor subscribes to changes of
 * occurrences, distances, dates and vehicle; each handler, when online, calls ComputeMileage.
 * ComputeMileage derives the total distance, asks the model for the computed mileage, and
 * ProcessComputedMileageResponse copies the answer into fields and boxes, checks rules and sets
 * the value to reimburse. Route distances come from GetDistanceFromGoogleMaps and reach the boxes
 * through the static ViewModel.SelectedAddress and SetAddress. FillMileageForm loads an existing
 * invoice; TryProcessFrom recomputes and hands all state to the model.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Helpers;
using Bratera.Mobile;
using Bratera.Service;
using Bratera.Service.Common;
using Bratera.Service.Common.Model;
using Bratera.Service.Common.Model.Mileages;
using NoteDeFraisPortable;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.DB;
using NoteDeFraisPortable.Model.Mileage;
using NoteDeFraisPortable.Model.PerDiem;
using NoteDeFraisPortable.Mobile.Utils;
using NoteDeFraisPortable.WebService;
using static NoteDeFraisPortable.Model.ViewModelHelpers;

namespace NoteDeFraisPortable.Model.DB
{
    /// <summary>
    /// One instance serves one invoice and one set of controls: model, invoice and every control
    /// are readonly and assigned only in the constructor. The computed fields below are overwritten
    /// on each successful ComputeMileage and are read later by TryProcessFrom, SetMileageExpenses
    /// and GetMileageCalculationDetails, so they describe the last computation, not necessarily the
    /// current box contents.
    /// </summary>
    public class MileageMobileHelpers
    {
        /// <summary>
        /// Set by ComputeMileage to occurrences times (distance per occurrence minus work-home
        /// distance), and only when that product is positive. Example: 3 occurrences, 40 per
        /// occurrence and 10 work-home give 3 × 30 = 90. It is in the user's distance unit;
        /// GetMileageExpensesDistanceInKm converts it for rule checks, and
        /// GetDistanceFromGoogleMaps uses it as the fallback distance.
        /// </summary>
        public decimal? TotalDistance { get; set; }
        /// <summary>
        /// Cancelled at the start of every ComputeMileage and replaced just before the server
        /// request, so a request still running from an earlier edit receives a cancelled token.
        /// </summary>
        private CancellationTokenSource computeMileageCts = new CancellationTokenSource();
        public TripStepsMobileHelper TripStepsMobileHelper { get; set; }
        /// <summary>
        /// Same pattern for route requests: GetDistanceFromGoogleMaps cancels the previous source
        /// before creating the one it passes to the model.
        /// </summary>
        CancellationTokenSource googleMapCts = new CancellationTokenSource();
        public string CountryFrom { get; set; }
        public string CountryTo { get; set; }
        public string CityFrom { get; set; }
        public string CityTo { get; set; }
        /// <summary>
        /// Both dates start at the current local time. Inside this class only FillMileageForm
        /// copies the picker dates into them; any other change has to come through the public
        /// setters.
        /// </summary>
        public DateTime? DateTo { get; set; } = DateTime.Now;
        public DateTime? DateFrom { get; set; } = DateTime.Now;
        /// <summary>
        /// Start of the period returned by the mileage computation; SetMileageExpenses saves it as
        /// the StartDate of a new expense.
        /// </summary>
        public DateTime? PeriodStartDate { get; set; }
        public Guid? IkRateAssignmentId { get; set; }

        public DateTime? LastComputedDate { get; set; }

        public readonly IProgressBar Loader;
        /// <summary>
        /// Already rounded to the mileage currency's digit count in ProcessComputedMileageResponse.
        /// </summary>
        public decimal CompensationAmount => compensationAmount;
        public decimal? Rate { get; set; }
        private readonly ExtendedMission mission;
        private readonly Action<bool, int> showOrHideElecricCarIncreaseAlert;
        public int? ElectricCarIncrease => electricCarIncrease;
        public bool IsCompensated { get; set; }
        /// <summary>
        /// Stays null until a computed response has gone through the reimbursement branch of
        /// ProcessComputedMileageResponse.
        /// </summary>
        public bool? IsByTrip { get; set; } = null;

        public decimal? CompensationAmountInLocalCurrency { get; set; } = null;

        /// <summary>
        /// Only ProcessComputedMileageResponse assigns it; TryProcessFrom forwards it to the model.
        /// </summary>
        public MileageConfigSourceEnum? MileageConfigSource { get; private set; } = null;

        public readonly ITextBox NameBox;
        public readonly ITextBox NbOccurenceBox;
        public readonly ITextBox DescBox;
        public readonly ITextBox ProjectBox;
        public readonly ITextBox MileageDeparture;
        public readonly ITextBox ValueBox;
        public readonly ITextBox ValueToReimburseBox;
        public readonly ITextBox ValueInLocalCurrencyBox;
        public readonly ITextBox TotalDistanceBox;
        public readonly ITextBox DistanceOccurenceBox;
        public readonly ITextBox WorkHomeDistanceBox;
        public readonly ISpinner<ExtendedVehicle> VehicleSp;
        public readonly ISpinner<ExtendedMission> MissionBox;
        public readonly IDatePicker DateFromPicker;
        public readonly IDatePicker DateToPicker;
        public readonly ITextBLock UnitDistanceLabel;
        public readonly ITextBLock UnitWorkHomeDistanceLabel;
        public readonly ITextBLock UnitTotalDistanceLabel;
        public readonly ITextBLock UnitCurrencyLabel;
        public readonly ITextBLock UnitCurrencyLabelToReimburse;
        public readonly ITextBLock UnitLocalCurrencyLabel;
        public readonly ITextBLock MileageCalculationDetails;
        public readonly ITextBLock LabelDateFrom;
        public readonly ITextBLock LabelDateTo;
        public readonly ICheckBox BillableCheckBox;
        public readonly ICheckBox ToReimBurseCheckBox;

        /// <summary>
        /// Decides whether the expense is created fresh or read from the invoice, whether the
        /// default title is generated, and whether a project address triggers a route query.
        /// </summary>
        protected bool isNewItem;

        private readonly Invoice invoice;
        private readonly IViewModel model;
        private readonly object activity;
        private readonly Action<Action> dispatch;
        /// <summary>
        /// Held by reference from the constructor and changed in place by
        /// SetTripStepsFromMissionOrderDetails, SetArrivalAddressFromProject and
        /// SetDepartureUserAddress. Index 0 is read as the departure and the last index as the
        /// arrival throughout.
        /// </summary>
        private readonly List<PerdiemOrMileageTripStep> mileageTripSteps;
        private readonly Dictionary<Guid, CustomFieldValue> selectedCustomFieldValues;
        private readonly Action<RulesResult> showHideRuleNotification;
        private readonly Action checkFieldsState;
        private readonly Action hideOrShowCompensation;
        private readonly Action hideOrShowAlertWorkHomeDistance;
        private readonly Category mileageCategory;
        private readonly Action<bool, bool, MileageMobileHelpers> showOrHideProjects;

        /// <summary>
        /// Cumulated distance from the last computed response, shown in the calculation details and
        /// saved by TryProcessFrom.
        /// </summary>
        private decimal? cummulKm;
        private decimal valueInLocalCurrency = 0.0M;
        private decimal compensationAmount = 0.0M;
        private int? electricCarIncrease = null;
        /// <summary>
        /// Stays false until the vehicle handler has run once with both an invoice and a vehicle,
        /// so the first selection only recomputes the amount and does not query the route again.
        /// </summary>
        private bool canUpdateDistanceTotal = false;
        private MileageExpenses mileageExpenses;
        private RulesResult currentRulesResult;

        private Country selectedFromCountry = null;
        private Country selectedToCountry = null;
        private FavoriteTypeEnum? departureFavoriteType;
        private FavoriteTypeEnum? arrivalFavoriteType;
        /// <summary>
        /// Remembered after each vehicle change so the reimburse checkbox can be reset when
        /// switching away from a professional vehicle as well as to one.
        /// </summary>
        private Vehicle previousSelectedVehicle = null;
        /// <summary>
        /// Distance per occurrence from the route minus the stored work-home distance; compared
        /// against TotalDistance by the increase and decrease warnings.
        /// </summary>
        protected decimal? autoComputedDistance = null;
        protected decimal? mileageTableRateValue = null;
        protected decimal? mileageTableConstantValue = null;
        protected decimal? sumValueToReimburse = null;
        protected decimal? sumValueAlreadyReimbursed = null;
        protected decimal mileageValue = 0;
        protected string computeMileageEquation = null;
        protected List<decimal> usedRates = null;
        protected MileageEquationDetails mileageEquationDetails = null;
        private RateType? rateType = null;
        public decimal? bikeMobilityValue = null;
        public decimal? bikeMobilityValueInCurrency = null;
        private Project selectedProject = null;
        private string mileageCurrency = null;
        /// <summary>
        /// Last title generated by SetMileageDefaultTitle; while the name box still equals it, the
        /// title keeps being regenerated, and once the user edits the name it is left alone.
        /// </summary>
        private string suggestedTitle = String.Empty;
        /// <summary>
        /// Filled only when the user's local currency differs from the mileage currency;
        /// FillMileageDetailsWithValues reads it in that case.
        /// </summary>
        private decimal? rateConstantTableInLocalCurrency = Decimal.Zero;
        private decimal? sumValueAlreadyReimbursedInLocalCurrency = null;
        private decimal? sumValueToReimburseInLocalCurrency = null;
        public decimal? GetSumValueToReimburse() => sumValueToReimburse;
        public decimal? GetSumValueAlreadyReimbursed() => sumValueAlreadyReimbursed;
        public decimal? GetAutoComputedDistance() => autoComputedDistance;
        /// <summary>
        /// Zeroed at the start of every ComputeMileage and set only in the reimbursement branch of
        /// ProcessComputedMileageResponse; reported as the Value of the calculation details.
        /// </summary>
        private decimal mileageValueToReimburse = 0M;
        public Project SelectedProject
        {
            get => selectedProject;
            set => selectedProject = value;
        }

        public List<Guest> SelectedContacts { get; set; }

        public RateType RateType { get; set; }

        #region ctor
        /// <summary>
        /// Stores the controls and callbacks and subscribes async handlers: occurrences, distance
        /// per occurrence, work-home distance, both dates and the vehicle each lead to a recompute
        /// when online. SetMileageObject runs before MileageCalculationDetails and the callbacks
        /// are assigned, so it must not depend on them.
        /// </summary>
        public MileageMobileHelpers(IViewModel model, Invoice invoice, ITextBox nameBox, ITextBox nbOccurenceBox, ITextBox distanceOccurenceBox, ITextBox workHomeDistanceBox, ITextBox distanceTotalBox, ITextBox valueBox, ITextBox valueToReimburseBox, ITextBox valueInLocalCurrencyBox, string cityFrom, string cityTo, List<PerdiemOrMileageTripStep> mileageTripSteps, TripStepsMobileHelper tripStepsMobileHelper, ITextBox descBox, string countryFrom, string countryTo, ITextBox project, ISpinner<ExtendedVehicle> vehicleSp, ITextBLock labelDateFrom, IDatePicker dateFrom, ITextBLock labelDateTo, IDatePicker dateTo, ISpinner<ExtendedMission> missionBox, ITextBLock unitDistanceLabel, ITextBLock unitWorkHomeDistanceLabel, ITextBLock unitTotalDistanceLabel, ITextBLock unitCurrencyLabel, ITextBLock unitCurrencyLabelToReimburse, ITextBLock unitLocalCurrencyLabel, ICheckBox billableCheckBox, ICheckBox toReimBurseCheckBox, ITextBLock mileageCalculationDetails, ExtendedMission mission, bool isNewItem, Action<RulesResult> showHideRuleNotification, Action checkFieldsState, Action hideOrShowCompensation, Action hideOrShowAlertWorkHomeDistance, Dictionary<Guid, CustomFieldValue> selectedCustomFieldValues, Action<bool, bool, MileageMobileHelpers> showOrHideProjects, Action<bool, int> showOrHideElecricCarIncreaseAlert, Action<Action> dispatch, IProgressBar progressBar = null, object activity = null)
        {
            this.model = model;
            this.activity = activity;
            this.dispatch = dispatch;

            NameBox = nameBox;

            NbOccurenceBox = nbOccurenceBox;
            NbOccurenceBox.TextChanged += async () => await Occurence_TextChanged();

            DistanceOccurenceBox = distanceOccurenceBox;
            DistanceOccurenceBox.TextChanged += async () => await Distances_TextChanged();
            // Without the home-distance company setting the work-home box gets zero. This happens
            // before its TextChanged handler is attached, so the assignment does not start a
            // recompute; mileageCurrency is still null at this point.
            var canUseMobilityCard = SettingsHelpers.HasMileageHomeDistance(model.CompanySettings);
            if (!canUseMobilityCard)
            {
                workHomeDistanceBox.Text = model.TryProcessIntToString(0, mileageCurrency);
            }
            WorkHomeDistanceBox = workHomeDistanceBox;
            WorkHomeDistanceBox.TextChanged += async () => await Distances_TextChanged();

            TotalDistanceBox = distanceTotalBox;

            ValueBox = valueBox;
            ValueToReimburseBox = valueToReimburseBox;
            ValueInLocalCurrencyBox = valueInLocalCurrencyBox;

            CityFrom = cityFrom;
            CityTo = cityTo;
            this.mileageTripSteps = mileageTripSteps;
            this.TripStepsMobileHelper = tripStepsMobileHelper;
            DescBox = descBox;
            CountryFrom = countryFrom;
            CountryTo = countryTo;
            ProjectBox = project;
            VehicleSp = vehicleSp;
            VehicleSp.ItemChanged += async (sender, args) => await ChangeDistanceOnVehicleTypeChanges(sender, args);

            LabelDateFrom = labelDateFrom;
            DateFromPicker = dateFrom;
            DateFromPicker.DateChanged += async () => await DatePickerTextChange();

            LabelDateTo = labelDateTo;
            DateToPicker = dateTo;
            DateToPicker.DateChanged += async () => await DatePickerTextChange();

            MissionBox = missionBox;
            UnitDistanceLabel = unitDistanceLabel;
            UnitWorkHomeDistanceLabel = unitWorkHomeDistanceLabel;
            UnitTotalDistanceLabel = unitTotalDistanceLabel;
            UnitCurrencyLabel = unitCurrencyLabel;
            UnitCurrencyLabelToReimburse = unitCurrencyLabelToReimburse;
            UnitLocalCurrencyLabel = unitLocalCurrencyLabel;
            this.invoice = invoice;

            // The amount boxes are output only: their text comes from ComputeMileage,
            // ProcessComputedMileageResponse and FillMileageForm.
            ValueBox.SetReadOnly(true);
            ValueToReimburseBox.SetReadOnly(true);
            ValueInLocalCurrencyBox.SetReadOnly(true);

            BillableCheckBox = billableCheckBox;
            ToReimBurseCheckBox = toReimBurseCheckBox;

            this.mission = mission;
            this.isNewItem = isNewItem;
            // Loads the stored expense, or creates defaults for a new one, so later reads of
            // mileageExpenses find an object.
            SetMileageObject(isNewItem);
            TotalDistanceBox.SetReadOnly(true);

            MileageCalculationDetails = mileageCalculationDetails;

            this.showHideRuleNotification = showHideRuleNotification;
            this.checkFieldsState = checkFieldsState;

            this.hideOrShowCompensation = hideOrShowCompensation;
            this.hideOrShowAlertWorkHomeDistance = hideOrShowAlertWorkHomeDistance;
            this.selectedCustomFieldValues = selectedCustomFieldValues;
            this.mileageCategory = model.GetMileageCategory(invoice);
            this.showOrHideProjects = showOrHideProjects;

            ToReimBurseCheckBox.SetVisible(SettingsHelpers.FkHasReimbursableField(model.User.CompanyConfigurationSettings));
            BillableCheckBox.SetVisible(SettingsHelpers.HasBillable(model.CompanySettings));

            this.showOrHideElecricCarIncreaseAlert = showOrHideElecricCarIncreaseAlert;

            Loader = progressBar;
        }
        #endregion

        #region method

        /// <summary>
        /// Returns an empty string for no steps, and null when the first step has no address data.
        /// </summary>
        public string GetDepartureFromTripSteps()
        {
            if (mileageTripSteps.Count == 0)
            {
                return string.Empty;
            }
            return mileageTripSteps[0]?.TripStep?.GoogleMapsData?.Address;
        }

        public string GetDestinationFromTripSteps()
        {
            if (mileageTripSteps.Count == 0)
            {
                return string.Empty;
            }
            return mileageTripSteps[mileageTripSteps.Count - 1]?.TripStep?.GoogleMapsData?.Address;
        }

        public MissionOrderDetails GetMissionOrderDetails()
        {
            return mileageExpenses?.MissionOrderDetails;
        }

        public string GetCurrentRulesResultMessage()
        {
            return currentRulesResult?.Message;
        }

        public RulesResult GetCurrentRulesResult()
        {
            return currentRulesResult;
        }

        /// <summary>
        /// Example: a professional vehicle in a company that does not reimburse mileages with
        /// professional vehicles makes the box read-only and, when asked, unchecks it; any other
        /// vehicle, or none, makes it editable and, when asked, checks it.
        /// </summary>
        void ToggleToReimBurseCheckBox(Vehicle vehicle, bool shouldUpdateToReimburseCheckedState = false)
        {
            var isToReimburseReadOnly = vehicle != null && vehicle.InternalVehicleType == InternalVehicleType.Professional && !SettingsHelpers.HasReimburseMileagesWithProVehicles(model.CompanySettings);
            ToReimBurseCheckBox.SetReadOnly(isToReimburseReadOnly);

            if (shouldUpdateToReimburseCheckedState)
                ToReimBurseCheckBox.SetChecked(!isToReimburseReadOnly);
        }

        /// <summary>
        /// In case of credit note (but not for segments), specific fields have to remain modifiable for credit, other fields should be readOnly.
        /// </summary>
        public void EnableSpecificFieldsForCreditMileageIfNeeded()
        {
            // For an editable credit note everything is made read-only first, then only name,
            // project and mission are reopened; the order matters because SetReadOnlyMode would
            // otherwise overwrite them.
            if (!invoice.IsReadOnly && invoice.GetIsCredit())
            {
                SetReadOnlyMode(true);
                NameBox.SetReadOnly(false);
                ProjectBox.SetReadOnly(false);
                MissionBox.SetReadOnly(false);
            }
        }

        /// <summary>
        /// Reads the first and last steps, so a single step serves as both departure and arrival.
        /// Assumes those steps carry TripStep and GoogleMapsData, since they are dereferenced
        /// directly; country names come from the stored country codes.
        /// </summary>
        public void SetArrivalAndDeparture()
        {
            if (!mileageTripSteps.IsNullOrEmpty())
            {
                var departureGoogleMapsData = mileageTripSteps[0].TripStep.GoogleMapsData;
                var arrivalGoogleMapsData = mileageTripSteps[mileageTripSteps.Count - 1].TripStep.GoogleMapsData;

                CityFrom = departureGoogleMapsData.City;
                CountryFrom = model.GetCountryNameFromCountryCode(departureGoogleMapsData.CountryCode);
                departureFavoriteType = departureGoogleMapsData.FavoriteType;

                CityTo = arrivalGoogleMapsData.City;
                CountryTo = model.GetCountryNameFromCountryCode(arrivalGoogleMapsData.CountryCode);
                arrivalFavoriteType = arrivalGoogleMapsData.FavoriteType;
            }
        }

        public bool IsOnline()
        {
            return model.Device.GetIsNetworkConnectionAvailable(model.Device.ApplicationContext);
        }

        public void ShowOfflineToast()
        {
            model.Device.ShowToast(model.Localization.GetLocalizedString("exception.form.internetError"), string.Empty, NoteDeFraisPortable.Device.ToastState.Info, activity);
        }

        public async Task OnVehicleSelectionChanged()
        {
            if (this.TripStepsMobileHelper.CheckSteps())
            {
                await GetDistanceFromGoogleMaps();
            }
        }

        /// <summary>
        /// Cancels any pending route request, then queries only when online and every step has a
        /// non-blank full address. On success the kilometre total is converted to miles when that
        /// is the user's unit. The distance is then written into the first step's data through the
        /// static ViewModel.SelectedAddress, and SetAddress pushes it into the boxes only after a
        /// successful response. Returns whether the response succeeded.
        /// </summary>
        public async Task<bool> GetDistanceFromGoogleMaps()
        {
            TraceRouteDataResponse googleRouteResponse = null;
            var hasRouteIssue = false;
            using (new DisposableProgressBar(Loader))
            {
                // Fallback when no request is made or it fails: the first step receives the
                // current total distance, but SetAddress is not called, so the boxes stay
                // unchanged.
                var distance = TotalDistance.GetValueOrDefault();

                googleMapCts.Cancel();
                googleMapCts = new CancellationTokenSource();

                //Convert trip step for sdk request
                var filledTripSteps = GetBasicTripstepsFromTripstepList(mileageTripSteps);

                if (IsOnline() && !filledTripSteps.IsNullOrEmpty() && filledTripSteps.All(step => !string.IsNullOrWhiteSpace(step?.FullAddress)))
                {
                    googleRouteResponse = await model.GetRouteFromGoogleMaps(filledTripSteps, model.GetVehicleType(VehicleSp.SelectedItem), googleMapCts.Token);

                    if (googleRouteResponse?.IsSuccess == true && googleRouteResponse.GoogleMapsRouteData != null)
                    {
                        distance = googleRouteResponse.GoogleMapsRouteData.GetTotalDistanceInKm();
                        if (model.GetDistanceUnit() == DistanceUnitEnum.Miles)
                        {
                            distance = MileageHelpers.ConvertDistanceFromKmToMile(distance);
                        }

                        hasRouteIssue = false;
                    }
                    else
                    {
                        // Only a real response with a code other than GoogleMapNotActivated counts
                        // as a route issue; a null response or a deactivated service shows no
                        // message but is still logged.
                        hasRouteIssue = googleRouteResponse != null && googleRouteResponse.ResultCode != ResultCodeEnum.GoogleMapNotActivated;
                        var eventDetails = new Dictionary<string, string>
                        {
                            { "googleRouteResponse Resultcode", googleRouteResponse == null ? "null" : googleRouteResponse.ResultCode.ToString() }
                        };

                        // Each step's address is logged under its index, e.g. "step n° 0" for the
                        // departure.
                        for (var i = 0; i < filledTripSteps.Count; i++)
                        {
                            eventDetails.Add("step n° " + i, filledTripSteps[i].FullAddress);
                        }

                        Logger.Trace("MileageMobilehelper.GetDistanceFromGoogleMaps", eventDetails, true);
                    }
                }

                // Static state shared with SetAddress, which reads it and then clears it; a route
                // issue stores distance 0 instead of the computed one.
                ViewModel.SelectedAddress = mileageTripSteps?.FirstOrDefault()?.TripStep?.GoogleMapsData;

                if (ViewModel.SelectedAddress != null)
                {
                    if (!hasRouteIssue)
                        ViewModel.SelectedAddress.Distance = distance;
                    else
                        ViewModel.SelectedAddress.Distance = 0;
                }
            }

            // Runs after the using block, so this loader is dismissed before SetAddress starts
            // ComputeMileage with its own loader.
            if (googleRouteResponse?.IsSuccess == true)
            {
                await SetAddress();
            }

            DisplayRouteIssueMessageIfNeeded(hasRouteIssue);
            return googleRouteResponse?.IsSuccess == true;
        }

        /// <summary>
        /// One entry per step, in order; a step without map data yields a null address, which the
        /// caller's all-steps check then rejects.
        /// </summary>
        private List<BasicTripStep> GetBasicTripstepsFromTripstepList(List<PerdiemOrMileageTripStep> mileageTripSteps)
        {
            var res = new List<BasicTripStep>();

            foreach (var step in mileageTripSteps)
            {
                res.Add(new BasicTripStep(step?.TripStep?.GoogleMapsData?.FullAddress));
            }

            return res;
        }

        /// <summary>
        /// First step whose NameWithFullAddress matches exactly (ordinal); null when there is none
        /// or the list is null.
        /// </summary>
        public PerdiemOrMileageTripStep GetTripStepByName(string name) => mileageTripSteps?.FirstOrDefault(step => string.Equals(step?.TripStep?.GoogleMapsData?.NameWithFullAddress, name, StringComparison.Ordinal));

        /// <summary>
        /// Online, it recomputes the amount, then asks whether the project should stay visible and
        /// be reset for the start and end dates, and passes both flags to the callback. Offline it
        /// only shows the toast.
        /// </summary>
        async Task DatePickerTextChange()
        {
            if (IsOnline())
            {
                await ComputeMileage();
                var result = ViewModel.Current.GetIsVisibleAndShouldResetProject(selectedCustomFieldValues, selectedProject?.Id, mileageCategory, selectedToCountry, invoice, new[] { GetMileageStartDate(), DateTo }, true);
                showOrHideProjects?.Invoke(result.Item1, result.Item2, this);
            }
            else
            {
                ShowOfflineToast();
            }
        }

        public Country GetMileageCountryTo() => selectedToCountry;

        /// <summary>
        /// Requires Rate to have a value. Example with the default 4 digits: 0.63456 becomes
        /// 0.6346.
        /// </summary>
        public decimal? GetMileageRate(int rateOffset = 4)
        {
            return Math.Round(Rate.Value, rateOffset);
        }

        /// <summary>
        /// The message is shown only when the steps also pass CheckSteps, so incomplete steps stay
        /// silent.
        /// </summary>
        public void DisplayRouteIssueMessageIfNeeded(bool hasRouteIssue)
        {
            if (hasRouteIssue && this.TripStepsMobileHelper.CheckSteps())
            {
                model.Device.ShowMessage(string.Empty, model.Localization.GetLocalizedString("mileage.form.route.notfound"), activity);
            }
        }

        /// <summary>
        /// The running computation is stored on the model before awaiting, so other code can await
        /// the same task instead of starting another.
        /// </summary>
        async Task Distances_TextChanged()
        {
            if (IsOnline())
            {
                model.ComputeMileageTask = ComputeMileage();
                await model.ComputeMileageTask;
            }
            else
            {
                ShowOfflineToast();
            }
        }

        /// <summary>
        /// Labels are refreshed first, so the start-date picker is visible before the recompute
        /// reads the dates.
        /// </summary>
        async Task Occurence_TextChanged()
        {
            if (IsOnline())
            {
                RefreshDateLabels();
                await Distances_TextChanged();
            }
            else
            {
                ShowOfflineToast();
            }
        }

        /// <summary>
        /// Example: an amount of 12.50 with a personal vehicle returns true; the same amount with a
        /// professional vehicle in a company that does not reimburse them returns false, as does a
        /// zero or unparsable amount.
        /// </summary>
        public bool ShouldShowMileageCalculationDetails()
        {
            if (model.TryParseDecimal(ValueBox.Text, out var mileageTotalAmount) && mileageTotalAmount > 0)
            {
                // Only a positive amount reads the vehicle: without a selected vehicle
                // ComputeMileage resets the amount to zero.
                var isNotVatCanBeApplied = VehicleSp.SelectedItem.IsProfessionalVehicle() && !SettingsHelpers.HasReimburseMileagesWithProVehicles(model.CompanySettings);
                return mileageTotalAmount > 0 && !isNotVatCanBeApplied;
            }
            return false;
        }

        void ShowOrHideMileageCalculationDetails()
        {
            if (MileageCalculationDetails != null)
            {
                MileageCalculationDetails.SetVisible(ShouldShowMileageCalculationDetails());
            }
        }

        /// <summary>
        /// Example: "3" occurrences switch the end label to the date-to text and show the start
        /// label and picker; "1" or unparsable text shows the single-date label and hides the start
        /// date.
        /// </summary>
        void RefreshDateLabels()
        {
            var isMultiOccurence = IsMultiOccurence();
            LabelDateTo.Text = model.Localization.GetLocalizedString(isMultiOccurence ? "mileage.form.dateTo" : "date.text");
            LabelDateFrom.SetVisible(isMultiOccurence);
            DateFromPicker.SetVisible(isMultiOccurence);
        }

        /// <summary>
        /// Parsed with int.TryParse in the current culture; "2" gives true, while "1", empty text
        /// or a missing box give false.
        /// </summary>
        public bool IsMultiOccurence()
        {
            return int.TryParse(NbOccurenceBox?.Text, out var mileageOccurence) && mileageOccurence > 1;
        }

        /// <summary>
        /// A single occurrence has only one date, so the end date doubles as the start date.
        /// </summary>
        public DateTime? GetMileageStartDate()
        {
            return IsMultiOccurence() ? DateFrom : DateTo;
        }

        /// <summary>
        /// default for DateTime? is null, so a single occurrence has no end date.
        /// </summary>
        public DateTime? GetMileageEndDate()
        {
            return IsMultiOccurence() ? DateTo : default;
        }

        public DateTime? GetInitialDateForPicker(bool isDateTo)
        {
            if (IsMultiOccurence())
            {
                return isDateTo ? DateTo : DateFrom;
            }
            else
            {
                return DateTo;
            }
        }

        /// <summary>
        /// Existing items read the expense from the invoice; new ones start with one occurrence,
        /// zero distance, no work-home distance and reimbursement on. The favorite types are copied
        /// either way so rule checks can use them before any route change.
        /// </summary>
        public void SetMileageObject(bool isNewItem)
        {
            mileageExpenses = !isNewItem ? invoice.GetMileageExpenses() : new MileageExpenses()
            {
                Occurence = 1,
                Distance = 0.0M,
                WorkHomeDistance = null,
                ToReimburse = true,
            };

            departureFavoriteType = mileageExpenses.DepartureFavoriteType;
            arrivalFavoriteType = mileageExpenses.ArrivalFavoriteType;
        }

        /// <summary>
        /// New items get a fresh object built from the last computation, not the mileageExpenses
        /// field; Distance and MilesDistance both receive TotalDistance unchanged. For stored items
        /// the saved equation is rewritten for display in one of three ways, and the rewritten text
        /// replaces the stored one only when it is not empty.
        /// </summary>
        public async Task<MileageExpenses> SetMileageExpenses(bool isNewItem)
        {
            if (isNewItem)
            {
                var mileageExpenses = new MileageExpenses()
                {
                    DistanceAlreadyTravelled = null,
                    SumValueAlreadyReimbursed = this.sumValueAlreadyReimbursed,
                    Distance = TotalDistance.GetValueOrDefault(),
                    MilesDistance = TotalDistance,
                    Rate = this.Rate,
                    MileageTableConstantValue = this.mileageTableConstantValue,
                    SumValueToReimburse = this.sumValueToReimburse,
                    StartDate = PeriodStartDate,
                    ElectricCarIncrease = electricCarIncrease,
                    ComputeMileageEquation = GetMileageEquationOrValueToReimburse(this.computeMileageEquation),
                    IsByTrip = this.IsByTrip,
                };

                return mileageExpenses;
            }

            var expenseMileage = invoice?.GetMileageExpenses();
            // A stored expense with no equation is returned as it is.
            if (expenseMileage.ComputeMileageEquation == null)
            {
                return expenseMileage;
            }

            string mileageEquation;

            // The empty-equation marker is shown as the value-to-reimburse text plus currency when
            // that box has text.
            if (string.Equals(expenseMileage.ComputeMileageEquation, Constants.EmptyEquation, StringComparison.OrdinalIgnoreCase))
            {
                mileageEquation = GetMileageEquationOrValueToReimburse(expenseMileage.ComputeMileageEquation);
            }
            else if (!expenseMileage.ComputeMileageEquation.Any(Char.IsLetter))
            {
                var distanceUnit = model.GetDistanceUnit();
                var unitSymbol = model.Localization.GetLocalizedString(distanceUnit == DistanceUnitEnum.Miles
                    ? "distanceUnit.mile.symbol"
                    : "distanceUnit.kilometre.symbol");
                mileageEquation = await GetComputeMileageEquation(expenseMileage.ComputeMileageEquation, unitSymbol,
                    mileageCurrency, model.User?.GetLocalCurrency(), electricCarIncrease);
            }
            else
            {
                // The stored increase is only used as a yes/no flag here: any positive value
                // counts.
                var hasElectricCarIncrease = expenseMileage.ElectricCarIncrease.HasValue && expenseMileage.ElectricCarIncrease.Value > 0;

                mileageEquation = await model.ConvertMileageEquation(expenseMileage.ComputeMileageEquation, model.User?.GetLocalCurrency(), model.GetDistanceUnit(), hasElectricCarIncrease, expenseMileage.LastComputedDate ?? invoice.GetDateCreation());
            }

            if (!mileageEquation.IsNullOrEmpty())
            {
                expenseMileage.ComputeMileageEquation = mileageEquation;
            }

            return expenseMileage;
        }

        /// <summary>
        /// Reads the loaded expense, not the box, so it tells whether the saved item had a
        /// work-home distance.
        /// </summary>
        public bool CheckHasWorkHomeDistanceValue()
        {
            return mileageExpenses.WorkHomeDistance.HasValue && mileageExpenses.WorkHomeDistance.Value != 0M;
        }

        /// <summary>
        /// New items follow the company setting alone; existing ones also show the field when they
        /// saved a non-zero work-home distance, so that stored value stays visible after the
        /// setting is turned off.
        /// </summary>
        public bool CheckVisibilityWorkHomeDistance()
        {
            var hasWorkHomeDistanceVisible = false;
            if (isNewItem)
            {
                hasWorkHomeDistanceVisible = SettingsHelpers.HasMileageHomeDistance(ViewModel.Current.CompanySettings);
            }
            else
            {
                hasWorkHomeDistanceVisible = CheckHasWorkHomeDistanceValue() || SettingsHelpers.HasMileageHomeDistance(ViewModel.Current.CompanySettings);
            }

            return hasWorkHomeDistanceVisible;
        }

        /// <summary>
        /// Example: 10 per occurrence and 15 work-home give true; unparsable text in either box
        /// gives false.
        /// </summary>
        public bool IsWorkHomeDistanceWarningVisible()
        {
            bool parsedDistanceOccurence = model.TryParseDecimal(DistanceOccurenceBox.Text, out decimal distanceOccurence);
            bool parsedWorkHomeDistance = model.TryParseDecimal(WorkHomeDistanceBox.Text, out decimal workHomeDistance);
            return parsedDistanceOccurence && parsedWorkHomeDistance && workHomeDistance > distanceOccurence;
        }

        /// <summary>
        /// Order of precedence: the first selected custom field value with non-empty
        /// configurations, then the selected project's configurations, then the model's default
        /// configuration.
        /// </summary>
        private List<MileagesConfiguration> GetMileageConfiguration()
        {
            if (!selectedCustomFieldValues.IsNullOrEmpty())
            {
                var firstMileageConfiguration = selectedCustomFieldValues.FirstOrDefault(c => c.Value != null && !string.IsNullOrWhiteSpace(c.Value.MileageConfigurationsStr) && !c.Value.GetMileageConfigurations().IsNullOrEmpty()).Value?.GetMileageConfigurations();
                if (!firstMileageConfiguration.IsNullOrEmpty())
                    return firstMileageConfiguration;
            }

            var result = selectedProject?.GetMileageConfigurations();
            return result != null && result.Any() ? result : model.MileageConfig;
        }

        /// <summary>
        /// Copies every value of the response into fields, shows the mileage value, checks rules
        /// and then computes the value to reimburse. Rules run first because
        /// ApplyRulesAndGetInvoiceValueToReimburse reads currentRulesResult, which
        /// CheckMileageRules sets. A null response only resets the amount boxes to zero.
        /// </summary>
        async Task ProcessComputedMileageResponse(ComputesMileagesResponse computedMileage, ExtendedVehicle vehicle)
        {
            if (computedMileage != null)
            {
                PeriodStartDate = computedMileage.StartDate;
                mileageValue = computedMileage.Value;
                mileageTableRateValue = computedMileage.MileageTableRateValue;
                mileageTableConstantValue = computedMileage.MileageTableConstantValue;
                MileageConfigSource = computedMileage.MileageConfigSource;
                Rate = computedMileage.RateToCompute;
                mileageCurrency = computedMileage.MileageConfigurationCurrency;
                this.sumValueAlreadyReimbursed = computedMileage.SumValueAlreadyReimbursed;
                this.sumValueToReimburse = computedMileage.SumValueToReimburse;
                this.electricCarIncrease = computedMileage.ElectricCarIncrease;

                IkRateAssignmentId = computedMileage.IkRateAssignmentId;

                cummulKm = computedMileage.KmCummul;
                computeMileageEquation = computedMileage.MileageValueEquationStr;
                usedRates = computedMileage.UsedRates;
                mileageEquationDetails = computedMileage.MileageEquationDetails;
                rateType = computedMileage.RateType;

                bikeMobilityValue = computedMileage.BikeMobilityMileageValue;
                bikeMobilityValueInCurrency = computedMileage.BikeMobilityMileageValueInCurrency;

                // ValueBox always shows the regular mileage value; when a bike mobility value
                // exists, that value is the one passed on to the reimbursement computation.
                var stringMileageValue = TryProcessDecimalToString(model, mileageValue, mileageCurrency);
                ValueBox.Text = stringMileageValue;
                if (bikeMobilityValue != null)
                {
                    stringMileageValue = TryProcessDecimalToString(model, bikeMobilityValue.Value, mileageCurrency);
                }
                model.CheckMileageRulesTask = CheckMileageRules(selectedCustomFieldValues);
                await model.CheckMileageRulesTask;

                // For a professional vehicle in a company without professional rates, the value to
                // reimburse, the compensation and the local-currency fields are not updated in
                // this call.
                if (!vehicle.IsProfessionalVehicle() || SettingsHelpers.HasVehicleProIkRates(model.CompanySettings))
                {
                    mileageValueToReimburse = await model.ApplyRulesAndGetInvoiceValueToReimburse(invoice, ToReimBurseCheckBox.IsChecked(), currentRulesResult, stringMileageValue, null, mileageCategory, model.User.Currency, NbOccurenceBox.Text, invoice.ValueToReimburse, null, Rate, null, null, vehicle, null, null, DateTo) ?? 0M;
                    ValueToReimburseBox.Text = TryProcessDecimalToString(model, mileageValueToReimburse, mileageCurrency);

                    // Example: if the currency has 2 digits, a compensation of 3.456 becomes 3.46.
                    compensationAmount = Math.Round(computedMileage.CompensationAmount, ViewModel.GetCurrencyDigitsCount(mileageCurrency));
                    IsCompensated = computedMileage.IsCompensated;
                    IsByTrip = computedMileage.IsByTrip;
                    CompensationAmountInLocalCurrency = computedMileage.CompensationAmountInLocalCurrency;
                    valueInLocalCurrency = computedMileage.ValueInLocalCurrency;

                    // When the user's local currency differs from the mileage currency, the local
                    // value is shown and the table rate and both sums are converted at the invoice
                    // creation date for the calculation details; otherwise the local compensation
                    // equals the compensation and the local box is hidden.
                    if (!string.IsNullOrEmpty(mileageCurrency) && model.IsUserLocalCurrencyDiffMileageCurrency(mileageCurrency))
                    {
                        var localCurrency = model.User.GetLocalCurrency();
                        var mileageFromCurrency = new Currency(mileageCurrency, mileageCurrency);

                        ValueInLocalCurrencyBox.Text = TryProcessDecimalToString(model, valueInLocalCurrency, model.User.GetLocalCurrency());

                        var invoiceDate = invoice.GetDateCreation();
                        rateConstantTableInLocalCurrency = await model.ConvertValue(mileageFromCurrency?.Symbol, invoiceDate, computedMileage.MileageTableRateValue.ToString(), localCurrency);
                        sumValueAlreadyReimbursedInLocalCurrency = await model.ConvertValue(mileageFromCurrency?.Symbol, invoiceDate, computedMileage.SumValueAlreadyReimbursed.ToString(), localCurrency);
                        sumValueToReimburseInLocalCurrency = await model.ConvertValue(mileageFromCurrency?.Symbol, invoiceDate, computedMileage.SumValueToReimburse.ToString(), localCurrency);

                        ValueInLocalCurrencyBox.SetVisible(true);
                        UnitLocalCurrencyLabel.SetVisible(true);
                    }
                    else
                    {
                        CompensationAmountInLocalCurrency = compensationAmount;
                        ValueInLocalCurrencyBox.SetVisible(false);
                        UnitLocalCurrencyLabel.SetVisible(false);
                    }
                }

                // When the server gives no rate, it is derived from value and distance: a value of
                // 45 over 100 gives 0.45. The bike mobility amounts take precedence when present.
                if (Rate == null || Rate == 0M)
                {
                    SetRateValue(TotalDistance.GetValueOrDefault(), computedMileage.BikeMobilityMileageValueInCurrency ?? computedMileage.ValueInLocalCurrency, computedMileage.BikeMobilityMileageValue ?? computedMileage.Value);
                }
            }
            else
            {
                ResetMileageValue();
            }
        }

        /// <summary>
        /// The rate changes only for a non-zero mileage value; the currency label is updated either
        /// way.
        /// </summary>
        private void SetRateValue(decimal distance, decimal? valueInLocalCurrency, decimal? mileageValue)
        {
            if (mileageValue.HasValue && mileageValue.Value != decimal.Zero)
            {
                Rate = CalculateMileageRate(mileageValue.Value, distance);
            }

            UnitCurrencyLabel.Text = mileageCurrency;
        }

        /// <summary>
        /// Each regex match supplies a distance (group 1), a rate (group 2) and a constant (group
        /// 3, zero when unparsable). A match that lacks groups or has an unparsable distance or
        /// rate clears all three lists and returns 0. The returned total comes from the result
        /// regex's first group and is 0 when absent.
        /// </summary>
        public decimal ParseComputeMileageEquationString(string computeMileageEquation, out List<decimal> distances, out List<decimal> rates, out List<decimal> constantValues)
        {
            distances = new List<decimal>();
            rates = new List<decimal>();
            constantValues = new List<decimal>();

            var mileageExpressions = Constants.MileageExpressionRegExp.Matches(computeMileageEquation);
            foreach (Match mileageExpression in mileageExpressions)
            {
                var mileageExpressionParts = mileageExpression.Groups;
                if (mileageExpressionParts.Count < 4 || !model.TryParseDecimal(mileageExpressionParts[1].Value, out var distance) || !model.TryParseDecimal(mileageExpressionParts[2].Value, out var rate))
                {
                    // Do not take into account a result for which we do not have any expressions anymore
                    distances = new List<decimal>();
                    rates = new List<decimal>();
                    constantValues = new List<decimal>();
                    return 0M;
                }

                model.TryParseDecimal(mileageExpressionParts[3].Value, out var constantValue);
                distances.Add(distance);
                rates.Add(rate);
                constantValues.Add(constantValue);
            }

            var resultMatch = Constants.EquationResultRegExp.Match(computeMileageEquation);
            var result = 0M;
            if (resultMatch.Groups.Count >= 2)
            {
                model.TryParseDecimal(resultMatch.Groups[1].Value, out result);
            }

            return result;
        }

        /// <summary>
        /// Only strictly positive constants are written: "0", negative or unparsable text leaves
        /// the constant out.
        /// </summary>
        bool ShouldAddConstantValue(string constantValue)
        {
            return model.TryParseDecimal(constantValue, out var constantDecimalValue) && constantDecimalValue > 0;
        }

        /// <summary>
        /// Segments are joined by " + "; each reads "(distance unit * rate)" or "(distance unit *
        /// rate + constant)". Example with two segments, the second having a constant: "(D1km * R1)
        /// + (D2km * R2 + C2)", where each distance is formatted by TryProcessDecimalToString.
        /// </summary>
        void AppendMileageExpressionToEquation(StringBuilder equationBuilder, decimal distance, string distanceUnitSymbol, string rate, string constantValue)
        {
            if (equationBuilder == null)
            {
                return;
            }

            if (equationBuilder.Length > 0)
            {
                equationBuilder.Append(" + ");
            }

            var distanceStrValue = TryProcessDecimalToString(model, distance, mileageCurrency);
            equationBuilder.Append("(" + distanceStrValue + distanceUnitSymbol + " * " + rate);
            if (ShouldAddConstantValue(constantValue))
            {
                equationBuilder.Append(" + " + constantValue);
            }

            equationBuilder.Append(')');
        }

        /// <summary>
        /// Parses the stored equation, converts each rate and constant from fromCurrency to
        /// toCurrency at the invoice creation date for display, and rebuilds the text segment by
        /// segment. A positive electric increase multiplies the total by its ratio and is appended
        /// to the text. The total is rounded for toCurrency and appended as " = total currency".
        /// Input rejected by IsNullOrEmptyOrStringEqualToNull returns an empty string.
        /// </summary>
        public async Task<string> GetComputeMileageEquation(string mileageEquationStr, string distanceUnitSymbol, string fromCurrency, string toCurrency, int? electricCarIncrease = null)
        {
            if (mileageEquationStr.IsNullOrEmptyOrStringEqualToNull())
            {
                return string.Empty;
            }

            var result = ParseComputeMileageEquationString(mileageEquationStr, out var distances, out var rates, out var constantValues);
            if (distances.Count != rates.Count || distances.Count != constantValues.Count)
            {
                return string.Empty;
            }

            // Also covers a failed parse, which clears every list.
            if (!distances.Any())
            {
                return string.Empty;
            }

            var ratesStr = new List<string>(rates.Count);
            var constantValuesStr = new List<string>(constantValues.Count);
            var invoiceDate = invoice.GetDateCreation();
            for (var i = 0; i < rates.Count; i++)
            {
                var rate = await model.ConvertValueToDisplay(fromCurrency, invoiceDate, rates[i].ToString(), toCurrency);
                var constantValue = await model.ConvertValueToDisplay(fromCurrency, invoiceDate, constantValues[i].ToString(), toCurrency);
                ratesStr.Add(rate);
                constantValuesStr.Add(constantValue);
            }

            var computeMileageEquation = new StringBuilder();
            for (var i = 0; i < distances.Count; i++)
            {
                AppendMileageExpressionToEquation(computeMileageEquation, distances[i], distanceUnitSymbol, ratesStr[i], constantValuesStr[i]);
            }

            if (electricCarIncrease.HasValue && electricCarIncrease.Value > 0)
            {
                var increaseRatio = MileageHelpers.GetElectricCarIncreaseRatio(electricCarIncrease.Value);
                result *= increaseRatio;

                // Add the electric car raise
                MileageHelpers.AddElectricCarIncreaseToEquation(computeMileageEquation, increaseRatio);
            }

            // The total is rounded according to the target currency before it is written after
            // "=".
            result = InvoicesHelpersExtenstions.GetRoundedValueFromCurrency(result, toCurrency, 0);
            computeMileageEquation.Append(string.Format(" = {0} {1}", result, toCurrency));

            return computeMileageEquation.ToString();
        }

        /// <summary>
        /// Does nothing, not even a toast, for credit notes, offline devices or read-only invoices.
        /// It needs a selected vehicle, an integer occurrence count and a decimal distance per
        /// occurrence; otherwise the outputs are cleared. A vehicle that has not finished syncing
        /// triggers a sync first. After the request, the rate, title, details visibility,
        /// compensation and work-home alert are refreshed and the result is logged.
        /// </summary>
        public async Task ComputeMileage()
        {
            if (!invoice.GetIsCredit() && IsOnline() && !invoice.IsReadOnly)
            {
                using (new DisposableProgressBar(Loader))
                {
                    // Cancels the earlier request; the new source is created only in the branch
                    // that calls the server.
                    computeMileageCts.Cancel();
                    mileageValue = 0;
                    decimal count = 0;
                    mileageValueToReimburse = 0;
                    if (VehicleSp.SelectedItem != null && model.TryParseInt(NbOccurenceBox.Text, out var numberOccurences) && model.TryParseDecimal(DistanceOccurenceBox.Text, out var kmPerOccurence))
                    {
                        var currentCarVehicle = model.GetExtendedVehicleFromInvoice(VehicleSp.SelectedItem.Id);
                        if (currentCarVehicle.SyncState != SyncState.AllDone)
                        {
                            await model.Sync(dispatch, activity);
                        }

                        // Example: 2 occurrences, 30 per occurrence and 5 work-home give 50. An
                        // empty or unparsable work-home box, or a distance per occurrence not
                        // above the work-home distance, leads to the zero branch instead.
                        if (model.TryParseDecimal(WorkHomeDistanceBox.Text, out count) && numberOccurences * (kmPerOccurence - count) > 0)
                        {
                            TotalDistance = numberOccurences * (kmPerOccurence - count);
                            TotalDistanceBox.Text = TryProcessDecimalToString(model, TotalDistance.GetValueOrDefault(), mileageCurrency);

                            Guid? customFieldValueId = null;
                            // The first custom field value that carries rates or mileage
                            // configurations is sent; null when none does.
                            customFieldValueId = selectedCustomFieldValues?.Values?.FirstOrDefault(cfv => cfv != null && (cfv.IKRates_Id.HasValue || !string.IsNullOrEmpty(cfv.MileageConfigurationsStr)))?.Id;
                            computeMileageCts = new CancellationTokenSource();
                            var computedMileage = await model.GetComputedCummulatedDistance(
                                computeMileageCts.Token,
                                vehicleId: currentCarVehicle.Id,
                                currentDistance: TotalDistance.Value,
                                date: DateTo.GetValueOrDefault(),
                                invoiceIdBeingEdited: invoice?.Id,
                                toReimburse: ToReimBurseCheckBox.IsChecked(),
                                projectId: selectedProject?.Id,
                                customFieldValueId: customFieldValueId,
                                trips: numberOccurences);

                            // A failed response is logged with its inputs and is still passed on;
                            // ProcessComputedMileageResponse only branches on null.
                            if (!computedMileage.IsSuccess)
                            {

                                Logger.Trace("ViewModelValidation.GetComputedCummulatedDistance",
                                    new Dictionary<string, string>
                                    {
                                        { "validationResult", computedMileage.ResultCode.ToString(CultureInfo.InvariantCulture) },
                                        { "vehicleId",  currentCarVehicle.Id.ToString() },
                                        { "currentDistance", TotalDistance.GetValueOrDefault().ToString(CultureInfo.InvariantCulture) },
                                        { "date", DateTo.GetValueOrDefault().ToString(CultureInfo.InvariantCulture) },
                                        { "toReimburse", ToReimBurseCheckBox.IsChecked().ToString(CultureInfo.InvariantCulture) },
                                        { "projectId", selectedProject?.Id.ToString() },
                                        { "Occurences number", numberOccurences.ToString(CultureInfo.InvariantCulture) },
                                        { "customFieldValueId", customFieldValueId.ToString() },
                                    },
                                    true, "ComputeMileage");
                            }

                            await ProcessComputedMileageResponse(computedMileage, currentCarVehicle);
                            customFieldValueId = null;
                            computedMileage = null;
                        }
                        else
                        {
                            TotalDistanceBox.Text = TryProcessDecimalToString(model, 0, mileageCurrency);
                            ResetMileageValue();
                        }

                        // Also runs in the zero-distance branch, where Rate keeps its previous
                        // value; it applies the electric increase and refreshes the currency
                        // labels.
                        SetRateToCompute(Rate.GetValueOrDefault());
                        currentCarVehicle = null;
                    }
                    else
                    {
                        // TotalDistanceBox stays empty here, while ResetMileageValue then writes
                        // zero into the three amount boxes.
                        ValueBox.Text = string.Empty;
                        ValueInLocalCurrencyBox.Text = string.Empty;
                        ValueToReimburseBox.Text = string.Empty;
                        TotalDistanceBox.Text = string.Empty;
                        IsCompensated = false;
                        ResetMileageValue();
                    }

                    // The title's fallback date is used only when there is no end date;
                    // SetMileageDefaultTitle itself prefers the start date.
                    SetMileageDefaultTitle(DateTo.HasValue ? DateTo.Value : MobileHelper.GetDefaultDate(false, false));
                    ShowOrHideMileageCalculationDetails();
                    hideOrShowCompensation();
                    hideOrShowAlertWorkHomeDistance?.Invoke();

                    Logger.Trace("MileageMobilehelper.ComputeMileage", new Dictionary<string, string> {
                            { "Email", model.User.Mail },
                            { "Distance", TotalDistanceBox.Text },
                            { "TTC", ValueBox.Text },
                            { "FK Currency", mileageCurrency },
                            { "Value to reimburse", ValueToReimburseBox.Text },
                            { "Value to reimburse in local currency", ValueInLocalCurrencyBox.Text },
                            { "occurence number", NbOccurenceBox.Text }
                        }, true);
                }
            }
        }

        /// <summary>
        /// Amounts are formatted in the mileage currency, and the local one in the user's local
        /// currency.
        /// </summary>
        public void ResetMileageValue()
        {
            ValueBox.Text = TryProcessDecimalToString(model, 0, mileageCurrency);
            ValueToReimburseBox.Text = TryProcessDecimalToString(model, 0, mileageCurrency);
            ValueInLocalCurrencyBox.Text = TryProcessDecimalToString(model, 0, model.User.GetLocalCurrency());
        }

        /// <summary>
        /// A positive amount uses the "added" text; zero or negative uses "deducted", and the
        /// amount is shown as its absolute value. Example: -12.5 in EUR gives "12.5 EUR", followed
        /// by the rounded local amount in parentheses when it is given and the local currency
        /// differs.
        /// </summary>
        public string GetMileageCompensationMessage(decimal compensationAmount, decimal? compensationAmountInLocalCurrency)
        {
            var mileageCompensation = ViewModel.Current.Localization.GetLocalizedString(compensationAmount > 0 ? "mileage.popup.compensation.added" : "mileage.popup.compensation.deducted");
            var amountInFkCurrency = string.Format(CultureInfo.InvariantCulture, "{0} {1}", Math.Abs(compensationAmount), mileageCurrency);
            var localCurrency = model.User.GetLocalCurrency();

            if (compensationAmountInLocalCurrency.HasValue && !string.IsNullOrWhiteSpace(localCurrency) && !localCurrency.Equals(mileageCurrency, StringComparison.OrdinalIgnoreCase))
            {
                amountInFkCurrency = string.Format(CultureInfo.InvariantCulture, "{0} ({1} {2})", amountInFkCurrency, Math.Abs(InvoicesHelpersExtenstions.GetRoundedValueFromCurrency(compensationAmountInLocalCurrency.Value, localCurrency, 0)), localCurrency);
            }

            return ViewModel.Current.Localization.GetLocalizedString("mileage.popup.compensation.message", mileageCompensation, amountInFkCurrency);
        }

        /// <summary>
        /// Kilometres use Distance; miles prefer the stored MilesDistance and otherwise convert
        /// Distance. Both are rounded through GetDecimalRoundTwo.
        /// </summary>
        public decimal GetMileageExpensesDistance(MileageExpenses mileageExpenses)
        {
            switch (model.GetDistanceUnit())
            {
                default:
                    return ViewModel.GetDecimalRoundTwo(mileageExpenses.Distance);

                case DistanceUnitEnum.Miles:
                    return ViewModel.GetDecimalRoundTwo(mileageExpenses.MilesDistance.HasValue
                        ? mileageExpenses.MilesDistance.Value
                        : MileageHelpers.ConvertDistanceFromKmToMile(mileageExpenses.Distance));
            }
        }

        /// <summary>
        /// Same choice for the work-home distance; a missing value counts as zero.
        /// </summary>
        public decimal? GetMileageExpensesWorkHomeDistance()
        {
            switch (model.GetDistanceUnit())
            {
                default:
                    return ViewModel.GetDecimalRoundTwo(mileageExpenses.WorkHomeDistance.GetValueOrDefault());

                case DistanceUnitEnum.Miles:
                    return ViewModel.GetDecimalRoundTwo(mileageExpenses.MilesWorkHomeDistance.HasValue
                        ? mileageExpenses.MilesWorkHomeDistance.Value
                        : MileageHelpers.ConvertDistanceFromKmToMile(mileageExpenses.WorkHomeDistance.GetValueOrDefault()));
            }
        }

        public void DeleteMileage(Action<Action> dispatch)
        {
            model.DeleteItem(dispatch, invoice);
        }

        /// <summary>
        /// Offline, it returns a failure with the internet error and saves nothing. The
        /// mission-order trip check is evaluated before ComputeMileage, then the amount is
        /// recomputed so the model receives current values. An unset reimburse control counts as
        /// "to reimburse".
        /// </summary>
        public async Task<ValidationResult> TryProcessFrom(Action<Action> dispatch, bool editMode, Dictionary<Guid, string> customFieldsValuesDicToSave, Tuple<bool?, Guid?> customFieldValueProjectId = null, object activity = null, bool missionOrderTripWarningAlertAccepted = false)
        {
            if (!IsOnline())
            {
                return new ValidationResult(ValidationResultState.Failure, string.Empty, model.Localization.GetLocalizedString("exception.form.internetError"), true, "choice.ok");
            }

            var isMissionOrderCurrentlyActive = ViewModel.Current.ShouldCheckMissionOrderSyncValidity();
            // Flagged only when the trip differs from the mission order, the user has not yet
            // accepted the warning and mission-order checking is active.
            var changedTripForMissionOrder = MileageHelpers.IsMileageTripDifferentFromMissionOrderTrip(this.mileageExpenses, this) && !missionOrderTripWarningAlertAccepted && isMissionOrderCurrentlyActive;

            await ComputeMileage();
            var result = await model.TryProcessMileageExpenses(
                dispatch,
                invoice,
                NbOccurenceBox.Text,
                WorkHomeDistanceBox.Text,
                TotalDistanceBox.Text, VehicleSp.SelectedItem,
                DateTo,
                DistanceOccurenceBox.Text,
                autoComputedDistance,
                CityFrom,
                selectedFromCountry,
                mileageTripSteps,
                NameBox.Text,
                ValueBox.Text,
                MissionBox.SelectedItem,
                mileageCategory,
                GetMileageStartDate(),
                mileageCurrency,
                DescBox.Text,
                selectedToCountry,
                CityTo,
                selectedProject,
                ViewModel.InvoiceAttachedFilesCount,
                SelectedContacts,
                BillableCheckBox.GetSelectedSegementControlValue(),
                editMode,
                customFieldsValuesDicToSave,
                selectedCustomFieldValues?.Values?.ToList(),
                customFieldValueProjectId,
                departureFavoriteType,
                arrivalFavoriteType,
                currentRulesResult,
                Rate,
                ToReimBurseCheckBox.GetSelectedSegementControlValue() ?? true,
                TripStepsMobileHelper,
                mileageTableRateValue,
                mileageTableConstantValue,
                computeMileageEquation,
                usedRates,
                sumValueAlreadyReimbursed,
                sumValueToReimburse,
                MileageConfigSource,
                PeriodStartDate,
                cummulKm,
                LastComputedDate,
                IkRateAssignmentId,
                electricCarIncrease,
                mileageEquationDetails,
                rateType,
                mileageExpenses.MissionOrderDetails,
                this.bikeMobilityValue,
                this.bikeMobilityValueInCurrency,
                activity,
                changedTripForMissionOrder);

            Logger.LogEntity(invoice, "Mileage invoice");
            Logger.LogEntity(this, "Mileage MobileHelper");
            Logger.LogEntity(result, "Mileage validation Result");
            return result;
        }

        /// <summary>
        /// Countries are looked up by exact name; the selected currency comes from the user's
        /// country currency, not from mileageCurrency.
        /// </summary>
        public bool IsMileageModified(Dictionary<Guid, string> newCustomFieldsValues, List<ExtendedVehicle> assignablesVehicles)
        {
            return model.IsMileageExpensesModified(invoice, NbOccurenceBox.Text,
                VehicleSp.SelectedItem, DateTo, DistanceOccurenceBox.Text,
                CityFrom,
                model.Countries?.FirstOrDefault(x => x.Name == CountryFrom),
                NameBox.Text, ValueBox.Text, MissionBox.SelectedItem,
                DateFrom,
                model.GetSelectedCurrency(false, null, model.GetUserCountryCurrency()),
                DescBox.Text, model.Countries?.FirstOrDefault(x => x.Name == CountryTo), CityTo,
                isNewItem, newCustomFieldsValues, assignablesVehicles);
        }

        /// <summary>
        /// Needs valid steps and a pending ViewModel.SelectedAddress. It refreshes departure,
        /// arrival and both countries, then writes the route distance per occurrence.
        /// autoComputedDistance is that distance minus the stored work-home distance, and the total
        /// box is occurrences times it. Example: route 40, stored work-home 5, 2 occurrences give
        /// 40, 35 and 70, before ComputeMileage recomputes from the boxes. The shared selection
        /// state is cleared at the end.
        /// </summary>
        public async Task SetAddress()
        {
            if (IsOnline())
            {
                if(this.TripStepsMobileHelper.CheckSteps())
                {
                    if (ViewModel.SelectedAddress != null)
                    {
                        SetArrivalAndDeparture();

                        selectedFromCountry = new Country(CountryFrom, mileageTripSteps[0]?.TripStep.GoogleMapsData.CountryCode);
                        selectedToCountry = new Country(CountryTo, mileageTripSteps[mileageTripSteps.Count - 1].TripStep.GoogleMapsData.CountryCode);
                    }

                    if (ViewModel.SelectedAddress != null && ViewModel.SelectedAddress.Distance.HasValue)
                    {
                        // Unparsable occurrence text leaves 0, so the total box shows 0 until
                        // ComputeMileage runs.
                        model.TryParseDecimal(NbOccurenceBox.Text, out var nbrOccurence);
                        var distanceRounded = ViewModel.GetDecimalRoundTwo(ViewModel.SelectedAddress.Distance.Value - mileageExpenses.WorkHomeDistance.GetValueOrDefault());
                        var TotalDistancePerOccurance = ViewModel.GetDecimalRoundTwo(ViewModel.SelectedAddress.Distance.Value);

                        DistanceOccurenceBox.Text = TryProcessDecimalToString(model, TotalDistancePerOccurance, mileageCurrency);
                        autoComputedDistance = distanceRounded;

                        TotalDistanceBox.Text = TryProcessDecimalToString(model, nbrOccurence * distanceRounded, mileageCurrency);

                        await ComputeMileage();
                    }

                    this.TripStepsMobileHelper.RefreshStepTrip();
                }

                // The rule check is started and stored on the model without being awaited here.
                model.CheckMileageRulesTask = CheckMileageRules(selectedCustomFieldValues);

                ViewModel.IsSetArrivalCityFromXamlForms = null;
                ViewModel.IsArrivalCountryFromXamlForms = null;
                ViewModel.SelectedAddress = null;
            }
            else
            {
                ShowOfflineToast();
            }
        }

        /// <summary>
        /// The first change with an invoice and a vehicle only recomputes; later changes query the
        /// route again when the steps are valid. The reimburse checkbox is reset when moving to or
        /// from a professional vehicle. The previous vehicle is recorded even offline.
        /// </summary>
        public async Task ChangeDistanceOnVehicleTypeChanges(object sender, EventArgs e)
        {
            var vehicle = VehicleSp.SelectedItem;
            if (IsOnline())
            {
                if ((invoice != null && vehicle != null))
                {
                    if (canUpdateDistanceTotal)
                    {
                        await OnVehicleSelectionChanged();
                    }

                    await ComputeMileage();
                    canUpdateDistanceTotal = true;
                }

                var shouldUpdateToReimburseCheckedState = vehicle?.InternalVehicleType == InternalVehicleType.Professional || previousSelectedVehicle?.InternalVehicleType == InternalVehicleType.Professional;
                ToggleToReimBurseCheckBox(vehicle, shouldUpdateToReimburseCheckedState);
            }
            else
            {
                ShowOfflineToast();
            }

            previousSelectedVehicle = vehicle;
        }

        /// <summary>
        /// Null steps or steps without data add null entries; a null or empty list gives an empty
        /// result.
        /// </summary>
        public static List<GoogleMapsData> TripStepsInGoogleMapsFormat(List<PerdiemOrMileageTripStep> mileageTripSteps)
        {
            var res = new List<GoogleMapsData>();
            if (!mileageTripSteps.IsNullOrEmpty())
            {
                foreach (var step in mileageTripSteps)
                {
                    res.Add(step?.TripStep?.GoogleMapsData);
                }
            }

            return res;
        }

        /// <summary>
        /// Fills the controls from the invoice and stored expense: countries, dates, vehicles,
        /// distances, occurrences, amounts, places, mission, units and currency. Then it sets the
        /// project, starts the rule check, derives the rate from the stored value and recomputes.
        /// SetProjectToMileage also calls ComputeMileage, so an online editable form is computed
        /// more than once. The tracking event, field-state callback and vehicle read-only state run
        /// even without an invoice.
        /// </summary>
        public async Task FillMileageForm(Action<Action> disptach, object context = null)
        {
            if (invoice != null)
            {
                var mileageUnitSymbol = model.GetDistanceUnitSymbol();

                var workHomeDistance = GetMileageExpensesWorkHomeDistance() ?? decimal.Zero;

                selectedFromCountry = model.GetSelectedCountry(isNewItem, ViewModel.SelectedCountryFromXamlForms, mileageExpenses.DepartCountry);
                selectedToCountry = model.GetSelectedCountry(isNewItem, ViewModel.SelectedCountryFromXamlForms, invoice.MerchantCountry);

                DateFromPicker.Date = mileageExpenses.GetStartPeriod(invoice.DateUtcOffset) ?? MobileHelper.GetDefaultDate(false, false);
                DateToPicker.Date = invoice.GetDateInvoice() ?? MobileHelper.GetDefaultDate(false, false);
                DateFrom = DateFromPicker.Date;
                DateTo = DateToPicker.Date;

                NameBox.Text = invoice.Name ?? string.Empty;
                ToReimBurseCheckBox.SetChecked(invoice?.ToReimburse);

                var assignableCars = model.GetAssignableVehicles(invoice?.Vehicle_Id, disptach, DateFrom.Value, DateTo.Value, IsMultiOccurence(), invoice?.IsReadOnly ?? false);
                VehicleSp.RefreshData(assignableCars);
                VehicleSp.SelectedItem = model.GetVehicleFromInvoice(invoice, assignableCars);

                var mileageDistance = GetMileageExpensesDistance(mileageExpenses);
                TotalDistanceBox.Text = TryProcessDecimalToString(model, Math.Abs(mileageDistance), mileageCurrency);

                // Reverses ComputeMileage's formula. Example: stored distance 50, work-home 5 and
                // 2 occurrences give (50 + 10) / 2 = 30, and 2 × (30 − 5) = 50 again; zero
                // occurrences show the stored distance unchanged.
                var distanceAverage = mileageExpenses.Occurence == 0 ? mileageDistance : (mileageDistance + (workHomeDistance * mileageExpenses.Occurence)) / mileageExpenses.Occurence;

                DistanceOccurenceBox.Text = TryProcessDecimalToString(model, Math.Abs(distanceAverage), mileageCurrency);
                autoComputedDistance = mileageExpenses.AutoComputedDistance;

                // Falls back to "1" when formatting returns null.
                NbOccurenceBox.Text = model.TryProcessIntToString(mileageExpenses.Occurence) ?? model.TryProcessIntToString(1);

                RefreshDateLabels();

                ValueBox.Text = TryProcessDecimalToString(model, invoice.Value.GetValueOrDefault(), invoice.Currency);
                ValueInLocalCurrencyBox.Text = TryProcessDecimalToString(model, invoice.ValueInLocalCurrency.GetValueOrDefault(), model.User.GetLocalCurrency());
                ValueToReimburseBox.Text = TryProcessDecimalToString(model, invoice.GetValueToReimburseInLocalCurrency(), model.User.GetLocalCurrency());
                this.bikeMobilityValue = mileageExpenses.BikeMobilityValue;
                this.bikeMobilityValueInCurrency = mileageExpenses.BikeMobilityValueInCurrency;

                UnitCurrencyLabelToReimburse.Text = model.User.GetLocalCurrency();

                CityFrom = mileageExpenses.DepartureCity ?? string.Empty;
                CityTo = invoice.MerchantCity ?? string.Empty;
                DescBox.Text = invoice.Description ?? string.Empty;
                CountryFrom = selectedFromCountry.Name;
                CountryTo = selectedToCountry.Name;

                MissionBox.SelectedItem = mission != null ? mission : model.ExtendedMissions.FirstOrDefault(x => x.Id == invoice.Mission_Id);

                UnitDistanceLabel.Text = mileageUnitSymbol;
                UnitWorkHomeDistanceLabel.Text = mileageUnitSymbol;
                WorkHomeDistanceBox.Text = TryProcessDecimalToString(model, Math.Abs(workHomeDistance), mileageCurrency) ?? string.Empty;
                UnitTotalDistanceLabel.Text = mileageUnitSymbol;
                UnitLocalCurrencyLabel.Text = model.User.GetLocalCurrency();

                mileageCurrency = invoice.Currency;
                UnitCurrencyLabel.Text = mileageCurrency;

                var isBillable = model.IsBillableInvoice(invoice, isNewItem);
                BillableCheckBox.SetChecked(isBillable);

                await SetProjectToMileage(calculatedProject: InitiateMileageProject());

                if (!invoice.IsReadOnly)
                {
                    var mileageFullOccurences = mileageCategory.GetFullUnits(invoice.Units, !invoice.GetGuests(true, false).IsNullOrEmpty() ? invoice.GetGuests(true, false).Count : 0);
                    model.CheckMileageRulesTask = CheckMileageRules(selectedCustomFieldValues);
                }

                // The rate comes from the stored value and distance first; for read-only, credit
                // or offline invoices ComputeMileage changes nothing, so this rate stays.
                this.SetRateValue(mileageDistance, invoice.ValueInLocalCurrency.GetValueOrDefault(), invoice.Value.GetValueOrDefault());
                await ComputeMileage();

                // Leaves the view when the company blocks personal vehicles and none can be
                // assigned for these dates.
                if (ShouldExitMileageView(assignableCars))
                {
                    model.DisplayAlertNoVehiclesAndExit(context);
                }
            }

            ViewModel.AppCenterTrackEvent("MileageMobile", new Dictionary<string, string>{
                { "MissionId", mission != null ? mission.Id.ToString() : "Null" },
                { "InvoiceId", invoice != null ? invoice.Id.ToString() : "Null" },
                { "ProjectId", selectedProject != null ? selectedProject.Id.ToString() : "Null" },
            });
            checkFieldsState();
            // The spinner is locked when the user has no active vehicle at all.
            VehicleSp.SetReadOnly(model.ExtendedVehicles.Count(v => v.IsActive) == 0);
        }

        public Project InitiateMileageProject()
        {
            // A single occurrence passes the end date twice, since the start date falls back to
            // it.
            var selectedDates = new DateTime?[] { GetMileageStartDate(), DateTo };
            var result = model.GetSelectedProject(ViewModel.SelectedProjectFromXamlForms, invoice.Project_Id, selectedProject, isMileage: true, isPerdiem: false, isReadOnly: invoice.IsReadOnly, customFieldContext: null, selectedDates: selectedDates);

            return result;
        }

        /// <summary>
        /// Rule checks work in kilometres: a total in miles is converted, a total in kilometres is
        /// passed as it is.
        /// </summary>
        private decimal GetMileageExpensesDistanceInKm()
        {
            return model.GetDistanceUnit() == DistanceUnitEnum.Kilometres ? TotalDistance.GetValueOrDefault() : MileageHelpers.ConvertDistanceFromMileToKm(TotalDistance.GetValueOrDefault());
        }

        /// <summary>
        /// Rewrites the message only for budget rules whose unit is not an amount. A warning states
        /// the budget converted to the user's unit; ceiling and flat-rate rules also state the
        /// value to reimburse after applying the rule. The result is then always passed to the
        /// notification callback.
        /// </summary>
        public async Task DisplayRuleIfNeeded(RulesResult rulesResult)
        {
            if (rulesResult != null)
            {
                if (rulesResult.HasBudget() && rulesResult.RuleUnit != null && rulesResult.RuleUnit != Model.RuleUnitEnum.Amount)
                {
                    var messageKey = string.Empty;
                    var userDistanceUnit = model.GetDistanceUnitSymbol();
                    if (rulesResult.RuleType == Model.RuleType.Warning)
                    {
                        messageKey = "exception.mileage.ruleFlatRate.mileageBudget";
                        rulesResult.Message = model.Localization.GetLocalizedString(messageKey, this.ConvertBudgetRuleInDistanceUnit(rulesResult.Budget.Value, userDistanceUnit, rulesResult.RuleUnit.Value, NbOccurenceBox.Text), userDistanceUnit, rulesResult.Title);
                    }
                    else
                    {
                        switch (rulesResult.RuleType)
                        {
                            case Model.RuleType.ReimbursableByCeiling:
                                {
                                    messageKey = "exception.mileage.ruleCeiling.description";
                                    break;
                                }

                            case Model.RuleType.ReimbursableByFlatRate:
                                {
                                    messageKey = "exception.mileage.ruleFlatRate.budget";
                                    break;
                                }
                        }

                        var convertedValueToReimburse = await model.ApplyRulesAndGetInvoiceValueToReimburse(invoice, ToReimBurseCheckBox.IsChecked(), rulesResult, ValueBox.Text, null, mileageCategory, model.User.Currency, NbOccurenceBox.Text, invoice.ValueToReimburse, null, Rate, null, null, VehicleSp.SelectedItem, null, null, DateTo);
                        rulesResult.Message = model.Localization.GetLocalizedString(messageKey, this.ConvertBudgetRuleInDistanceUnit(rulesResult.Budget.Value, userDistanceUnit, rulesResult.RuleUnit.Value, NbOccurenceBox.Text), userDistanceUnit, convertedValueToReimburse, mileageCurrency, rulesResult.Title);
                    }
                }

                // In this context the result is also stored here, besides the assignment made by
                // CheckMileageRules.
                if (ViewModel.IsUtContext())
                {
                    currentRulesResult = rulesResult;
                }

                showHideRuleNotification.Invoke(rulesResult);
            }
        }

        /// <summary>
        /// Unit matching compares the localized symbol with the enum names "Km" and "Mi", ignoring
        /// case. Example: a budget of 100 Km, symbol "km" and 3 occurrences give 300. Km is
        /// converted to miles and back as needed; unparsable occurrences or an unmatched symbol
        /// give an empty string.
        /// </summary>
        private string ConvertBudgetRuleInDistanceUnit(decimal budgetrule, string userDistanceUnit, RuleUnitEnum ruleUnit, string mileageOccurence)
        {
            if (model.TryParseInt(mileageOccurence, out var occurence))
            {
                // budgetRule and userUnit are using the same unit
                if ((ruleUnit == RuleUnitEnum.Km || ruleUnit == RuleUnitEnum.Mi) && string.Equals(userDistanceUnit, ruleUnit.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    return TryProcessDecimalToString(model, budgetrule * occurence, mileageCurrency);
                }

                // budgetRule is in Kms and userUnit in miles
                if (ruleUnit == RuleUnitEnum.Km && string.Equals(userDistanceUnit, RuleUnitEnum.Mi.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    return TryProcessDecimalToString(model, MileageHelpers.ConvertDistanceFromKmToMile(budgetrule) * occurence, mileageCurrency);
                }

                // budgetRule is in miles and userUnit in kilometers
                if (ruleUnit == RuleUnitEnum.Mi && string.Equals(userDistanceUnit, RuleUnitEnum.Km.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    return TryProcessDecimalToString(model, MileageHelpers.ConvertDistanceFromMileToKm(budgetrule) * occurence, mileageCurrency);
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Example: rate 0.5 with a 20 percent increase adds 0.1, giving 0.6, and shows the alert
        /// with 20; an increase of 0 or none hides it. Both currency labels switch to the mileage
        /// currency, including the reimburse label that FillMileageForm set to the local currency.
        /// </summary>
        public void SetRateToCompute(decimal rateToCompute)
        {
            Rate = rateToCompute;

            if (electricCarIncrease != null && Rate != null)
            {
                //Add construction raise
                decimal raise = Rate.Value * electricCarIncrease.Value / 100;
                Rate = Rate + raise;

                if (electricCarIncrease.Value != 0)
                {
                    showOrHideElecricCarIncreaseAlert?.Invoke(true, electricCarIncrease.Value);
                }
                else
                {
                    showOrHideElecricCarIncreaseAlert?.Invoke(false, 0);
                }
            }
            else
            {
                showOrHideElecricCarIncreaseAlert?.Invoke(false, 0);
            }

            UnitCurrencyLabel.Text = mileageCurrency;
            UnitCurrencyLabelToReimburse.Text = mileageCurrency;
        }

        /// <summary>
        /// Example: 45 over 100 gives 0.45; zero distance gives 0. For read-only, offline or credit
        /// invoices, a stored category rate within 0.01 replaces the result, rounded to 3 digits:
        /// computed 0.3333 against stored 0.335 differs by 0.0017, so 0.335 is returned.
        /// </summary>
        public decimal CalculateMileageRate(decimal mileageValue, decimal distance, int rateOffset = 4)
        {
            decimal rate = (distance != 0 ? Math.Round((mileageValue / distance), rateOffset) : 0M);

            if (invoice.IsReadOnly || !IsOnline() || invoice.GetIsCredit())
            {
                var categoryExtraData = CategoriesHelper.GetExtraData(invoice?.CategoryExtraDataStr);
                var mileageCategoryExtraDataRateStr = categoryExtraData?.Rate;
                if (decimal.TryParse(mileageCategoryExtraDataRateStr, out var categoryExtraDataRateValue))
                {
                    var shouldRoundTheValue = Math.Abs(rate - categoryExtraDataRateValue) < 0.01M;
                    if (shouldRoundTheValue)
                    {
                        rate = Math.Round(categoryExtraDataRateValue, 3);
                    }
                }
            }

            return rate;
        }

        /// <summary>
        /// The amount and total boxes stay read-only in every mode. In read-only mode the
        /// start-date picker stays editable for mileages at least two calendar years old. The
        /// reimburse box is also locked when the vehicle is not reimbursable, and the calculation
        /// details stay usable.
        /// </summary>
        public void SetReadOnlyMode(bool readOnly)
        {
            NameBox.SetReadOnly(readOnly);
            DistanceOccurenceBox.SetReadOnly(readOnly);
            NbOccurenceBox.SetReadOnly(readOnly);
            VehicleSp.SetReadOnly(readOnly);
            MissionBox.SetReadOnly(readOnly);
            ValueBox.SetReadOnly(true);
            ValueToReimburseBox.SetReadOnly(true);
            ValueInLocalCurrencyBox.SetReadOnly(true);
            TotalDistanceBox.SetReadOnly(true);

            if (readOnly && IsMileageOlderThan2Years(DateFrom))
                DateFromPicker.SetReadOnly(false);
            else
                DateFromPicker.SetReadOnly(readOnly);

            DateToPicker.SetReadOnly(readOnly);
            DescBox.SetReadOnly(readOnly);
            BillableCheckBox.SetReadOnly(readOnly);
            var isProfessionalVehicle = VehicleSp?.SelectedItem?.IsReimbursableVehicle(model.CompanySettings) == false;
            ToReimBurseCheckBox.SetReadOnly(isProfessionalVehicle || readOnly);
            ProjectBox.SetReadOnly(readOnly);
            WorkHomeDistanceBox.SetReadOnly(readOnly);
            MileageCalculationDetails.SetReadOnly(false);
        }

        /// <summary>
        /// Compares UTC calendar years only. Example: a date in December of year Y−2 counts when
        /// checked in January of year Y, about thirteen months later. A null date gives false.
        /// </summary>
        public static bool IsMileageOlderThan2Years(DateTime? dateFrom)
        {
            bool mileageIsOlderThanTwoYears = false;
            if (dateFrom.HasValue)
                mileageIsOlderThanTwoYears = DateTime.UtcNow.Year - dateFrom.Value.ToUniversalTime().Year >= 2;

            return mileageIsOlderThanTwoYears;
        }

        public void RefreshVehicleSpinnerData(List<ExtendedVehicle> vehicles, ExtendedVehicle selectedVehicle)
        {
            VehicleSp.RefreshData(vehicles);
            VehicleSp.SelectedItem = selectedVehicle;
        }

        /// <summary>
        /// Reloads the vehicles assignable for the dates, reselects the invoice's vehicle and hands
        /// the list back so the caller can pass it on, e.g. to IsMileageModified.
        /// </summary>
        public void RefreshVehicleSpinner(Action<Action> disptach, DateTime dateFrom, DateTime dateTo, out List<ExtendedVehicle> assignablesVehicles)
        {
            assignablesVehicles = model.GetAssignableVehicles(invoice?.Vehicle_Id, disptach, dateFrom, dateTo, IsMultiOccurence(), invoice?.IsReadOnly ?? false);
            RefreshVehicleSpinnerData(assignablesVehicles, model.GetVehicleFromInvoice(invoice, assignablesVehicles));
        }

        /// <summary>
        /// Replaces the project with the given one, even null; the project text is kept when a
        /// reset is requested. Visibility is taken from the argument or asked of the model. The
        /// arrival may then follow the project's address, and the amount is recomputed. Offline the
        /// project is left as it was.
        /// </summary>
        public async Task SetProjectToMileage(bool? shouldResetProject = null, bool? isProjectVisible = null, Project calculatedProject = null)
        {
            if (IsOnline())
            {
                var oldSelectedProject = selectedProject;
                selectedProject = calculatedProject;
                var selectedDates = new DateTime?[] { GetMileageStartDate(), DateTo };

                if (shouldResetProject == null || shouldResetProject == false)
                    ProjectBox.Text = selectedProject != null ? selectedProject.FullName : model.Localization.GetLocalizedString("invoice.form.noneProject");

                isProjectVisible = isProjectVisible ?? model.ShouldDisplayProject(invoice, model.GetMileageCategory(invoice), this.GetMileageCountryTo(), this.selectedCustomFieldValues?.Values?.ToList(), selectedDates);

                ProjectBox.SetVisible(isProjectVisible.Value);

                await SetArrivalAddressFromProject(oldSelectedProject);

                await this.ComputeMileage();
            }
            else
            {
                this.ShowOfflineToast();
            }
        }

        /// <summary>
        /// Runs only when the new project has an address. The arrival is replaced only when it is
        /// empty or still equals the previous project's formatted address, so an arrival typed by
        /// the user is kept. The route is queried again when a departure exists and the project
        /// really changed, or for new items.
        /// </summary>
        private async Task SetArrivalAddressFromProject(Project oldSelectedProject)
        {
            if (selectedProject != null && !string.IsNullOrWhiteSpace(selectedProject.Address))
            {

                var oldProjectAddress = string.Empty;
                if (oldSelectedProject != null)
                {
                    oldProjectAddress = this.GetFormattedProjectAddress(oldSelectedProject.Address, oldSelectedProject.ZipCode);
                }

                if (string.IsNullOrWhiteSpace(CityTo) || CityTo.Equals(oldProjectAddress, StringComparison.OrdinalIgnoreCase))
                {
                    CityTo = GetFormattedProjectAddress(selectedProject.Address, selectedProject.ZipCode);

                    CountryTo = model.GetCountryNameFromCountryCode(model.User.CountryCode);

                    if (!mileageTripSteps.IsNullOrEmpty() &&
                        string.IsNullOrWhiteSpace(mileageTripSteps.LastOrDefault()?.TripStep?.GoogleMapsData?.Address))
                    {
                        mileageTripSteps.LastOrDefault().TripStep.GoogleMapsData = new GoogleMapsData(model.User.CountryCode, selectedProject.Address, selectedProject.ZipCode, null, null, null, false);
                    }

                    if ((!string.IsNullOrWhiteSpace(CityFrom) &&
                        oldSelectedProject != null &&
                        oldSelectedProject.Id != selectedProject.Id)
                        || isNewItem)
                    {
                        await GetDistanceFromGoogleMaps();
                    }
                }
            }
        }

        /// <summary>
        /// Example: address "A", zip "Z" and the user's country name "C" give "A, Z, C"; without
        /// zip "A, C". A blank address or an unknown country name gives an empty string.
        /// </summary>
        public string GetFormattedProjectAddress(string address, string zipCode)
        {
            var localCountryName = model.GetCountryNameFromCountryCode(model.User.CountryCode);
            if (!string.IsNullOrWhiteSpace(address) && !string.IsNullOrWhiteSpace(localCountryName))
            {
                if (!string.IsNullOrWhiteSpace(zipCode))
                {
                    return string.Format(CultureInfo.InvariantCulture, "{0}, {1}, {2}", address, zipCode, localCountryName);
                }
                else
                {
                    return string.Format(CultureInfo.InvariantCulture, "{0}, {1}", address, localCountryName);
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Units default to 1 and come from the category when contacts are set. The checked amount
        /// is the bike mobility value when present, otherwise the value box text. The distance
        /// passed is in kilometres. Read-only or missing invoices skip the check.
        /// </summary>
        public async Task CheckMileageRules(Dictionary<Guid, CustomFieldValue> selectedCustomFieldValues)
        {
            if (invoice != null && !invoice.IsReadOnly)
            {
                var toReimburse = 1M;
                var customFieldsValues = ViewModel.ConvertCustomFieldValueIdToString(selectedCustomFieldValues);

                if (SelectedContacts != null)
                {
                    toReimburse = ViewModel.Current.GetUnitsByCategory(mileageCategory, string.Empty, SelectedContacts);
                }

                var validatedValue = ValueBox.Text;

                if (this.bikeMobilityValue != null)
                {
                    validatedValue = TryProcessDecimalToString(this.model, this.bikeMobilityValue.Value, this.mileageCurrency);
                }

                var rulesResult = await RulesHelpers.CheckRules(model, mileageCategory, toReimburse, validatedValue, invoice.Currency, BillableCheckBox.IsChecked(), ToReimBurseCheckBox.IsChecked(), selectedFromCountry, SelectedContacts?.Any(c => c.IsCoworker.Value) == true, SelectedContacts?.Any(c => !c.IsCoworker.Value) == true, GetMileageStartDate(), invoice.ReimbursementRate, /* end date */ GetMileageEndDate(), default,  departureFavoriteType, arrivalFavoriteType, GetMileageExpensesDistanceInKm(), customFieldsValues, selectedProject?.Id, false, null, invoice.Id, SelectedContacts, false, invoice.DateCreation);

                if (rulesResult != null)
                {
                    currentRulesResult = rulesResult;

                    // Called without await; in the ceiling and flat-rate branches the message is
                    // only set after the value to reimburse has been computed.
                    DisplayRuleIfNeeded(currentRulesResult);

                    var eventDetails = new Dictionary<string, string> {
                        { "invoiceId", rulesResult?.Id.ToString() },
                        { "RuleId", rulesResult?.Id.ToString() },
                        { "CurrentInvoiceAffectedRules", ViewModel.TryJoinString(", ", ViewModel.Current.CurrentInvoiceAffectedRules?.Select(r => r != null ? r.Id.ToString() : null)) }
                    };

                    ViewModel.Current.Device.AppCenterTrackEvent("AddMileageViewController.DoShowHideRuleNotification", eventDetails);

                }

                validatedValue = null;
            }
        }

        /// <summary>
        /// Builds the departure text from the user's profile address, zip, city and country name.
        /// With a zip, the first step also gets that address when it has none; without a zip only
        /// the text is set. A missing address or country code leaves everything unchanged.
        /// </summary>
        public void SetDepartureUserAddress()
        {
            var localCountryCode = model.User.GetLocalCountry();
            var localCountryName = model.GetCountryNameFromCountryCode(localCountryCode);
            GoogleMapsData departureGoogleMapsData = null;

            if (!string.IsNullOrWhiteSpace(model.User.Address) && !string.IsNullOrWhiteSpace(localCountryCode))
            {
                if (!string.IsNullOrWhiteSpace(model.User.ZipCode))
                {
                    if (string.IsNullOrWhiteSpace(model.User.City))
                    {
                        CityFrom = string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", model.User.Address, model.User.ZipCode, localCountryName);
                        departureGoogleMapsData = new GoogleMapsData(localCountryCode, model.User.Address, model.User.ZipCode, null, null, null, false);
                    }
                    else
                    {
                        CityFrom = string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3}", model.User.Address, model.User.ZipCode, model.User.City, localCountryName);
                        departureGoogleMapsData = new GoogleMapsData(localCountryCode, model.User.Address, model.User.ZipCode, model.User.City, null, null, false);
                    }

                    if (!mileageTripSteps.IsNullOrEmpty() && string.IsNullOrWhiteSpace(mileageTripSteps[0]?.TripStep?.GoogleMapsData?.Address))
                    {
                        mileageTripSteps[0].TripStep.GoogleMapsData = departureGoogleMapsData;
                    }
                }
                else
                {
                    CityFrom = string.Format(CultureInfo.InvariantCulture, "{0} {1}", model.User.Address, localCountryName);
                }
            }
        }

        #endregion

        /// <summary>
        /// Without an order, the route is recomputed from the current steps and the order is
        /// cleared. With one, the steps are replaced by its departure and destination before the
        /// route query. The order is stored only after the route call returns.
        /// </summary>
        public async Task SetTripStepsFromMissionOrderDetails(MissionOrderDetails missionOrderDetails)
        {
            if (missionOrderDetails == null)
            {
                SetArrivalAndDeparture();
                await GetDistanceFromGoogleMaps();

                mileageExpenses.MissionOrderDetails = missionOrderDetails;
                return;
            }

            mileageTripSteps.Clear();

            var tripStepToAdd = new PerdiemOrMileageTripStep(model.Localization.GetLocalizedString("generic.field.departure"), TripStepPostionEnum.Departure, new TripStep
            {
                GoogleMapsData = missionOrderDetails.DepartureGoogleMaps,
            });

            mileageTripSteps.Add(tripStepToAdd);

            tripStepToAdd = new PerdiemOrMileageTripStep(model.Localization.GetLocalizedString("mileage.form.cityTo"), TripStepPostionEnum.Arrival, new TripStep
            {
                GoogleMapsData = missionOrderDetails.DestinationGoogleMaps,
            });

            mileageTripSteps.Add(tripStepToAdd);

            SetArrivalAndDeparture();
            await GetDistanceFromGoogleMaps();

            mileageExpenses.MissionOrderDetails = missionOrderDetails;
        }

        /// <summary>
        /// Departure and arrival are taken by their position marker, not by index. The localized
        /// month-day text has its letters, the month name, shortened to three with the first
        /// capitalized, so it needs at least three letters. Then come a comma, the year and
        /// "from-to" cities.
        /// </summary>
        public string GetMileageDefaultTitle(List<PerdiemOrMileageTripStep> mileageTripSteps, DateTime mileageDate)
        {
            var cityFromValue = mileageTripSteps?.FirstOrDefault(step => step?.TripStepPosition == TripStepPostionEnum.Departure)?.TripStep?.GoogleMapsData?.City;
            var cityToValue = mileageTripSteps?.FirstOrDefault(step => step?.TripStepPosition == TripStepPostionEnum.Arrival)?.TripStep?.GoogleMapsData?.City;
            var longDate = mileageDate.ToLocalizedShortDateString(model.User.GetCulture(), "m");
            var wihoutLetter = new string(longDate.ToArray().Where(x => Char.IsLetter(x)).ToArray());
            return string.Join(" ", longDate.Replace(wihoutLetter,  wihoutLetter.Substring(0, 3).UppercaseFirstChar()) + ",", mileageDate.Year, cityFromValue + "-" + cityToValue);
        }

        /// <summary>
        /// Only new items with valid steps whose name is empty or still the generated title get a
        /// new title; the start date wins over the passed date.
        /// </summary>
        public void SetMileageDefaultTitle(DateTime mileageDate)
        {
            if (isNewItem && this.TripStepsMobileHelper.CheckSteps() && (string.IsNullOrWhiteSpace(NameBox.Text) || String.Equals(suggestedTitle, NameBox.Text)))
            {
                var mileageStartDate = GetMileageStartDate();
                var parsedDate = mileageStartDate.HasValue ? mileageStartDate.GetValueOrDefault() : mileageDate;
                NameBox.Text = suggestedTitle = GetMileageDefaultTitle(mileageTripSteps, parsedDate);
            }
        }

        /// <summary>
        /// Example: auto-computed 35 with 2 occurrences gives 70; a total of 80 raises this
        /// warning, while 60 raises the decreased one below.
        /// </summary>
        public bool CheckHasIncreasedDistanceWarning()
        {
            if (TotalDistance == null)
            {
                return false;
            }
            return autoComputedDistance != null && this.NbOccurenceBox != null && model.TryParseInt(this.NbOccurenceBox.Text, out var parsedOccurenceBox) && Math.Abs((decimal)TotalDistance) > Math.Abs(((decimal)GetAutoComputedDistance() * (decimal)parsedOccurenceBox));
        }

        public bool CheckHasDecreasedDistanceWarning()
        {
            if (TotalDistance == null)
            {
                return false;
            }
            return autoComputedDistance != null && this.NbOccurenceBox != null && model.TryParseInt(this.NbOccurenceBox.Text, out var parsedOccurenceBox) && Math.Abs((decimal)TotalDistance) < Math.Abs(((decimal)GetAutoComputedDistance() * (decimal)parsedOccurenceBox));

        }


        public MileageCalculationDetails GetMileageCalculationDetails()
        {
            var mileageExplanation = FillMileageDetailsWithValues();

            mileageExplanation.CummulKm = cummulKm;
            mileageExplanation.MileageTableConstantValue = mileageTableConstantValue != null ? (decimal)mileageTableConstantValue : null;
            mileageExplanation.RateType = RateType;
            mileageExplanation.CurrentDistance = TotalDistance ?? default;
            mileageExplanation.ComputeMileageEquation = GetMileageEquationOrValueToReimburse(computeMileageEquation);
            mileageExplanation.UsedRates = usedRates;

            return mileageExplanation;
        }

        /// <summary>
        /// When the currencies differ, the table rate and sums are the values converted in
        /// ProcessComputedMileageResponse; otherwise the raw computed values are used.
        /// </summary>
        private MileageCalculationDetails FillMileageDetailsWithValues()
        {
            var mileageExplanation = new MileageCalculationDetails();

            if (model.IsUserLocalCurrencyDiffMileageCurrency(mileageCurrency))
            {
                mileageExplanation.MileageTableRateValue = rateConstantTableInLocalCurrency;
                mileageExplanation.SumValueToReimburse = sumValueToReimburseInLocalCurrency;
                mileageExplanation.SumValueAlreadyReimbursedForCompensation = GetSumValueAlreadyReimbursed() == null ? null : sumValueAlreadyReimbursedInLocalCurrency;
            }
            else
            {
                mileageExplanation.MileageTableRateValue = mileageTableRateValue != null ? (decimal)mileageTableRateValue : null;
                mileageExplanation.SumValueToReimburse = sumValueToReimburse;
                mileageExplanation.SumValueAlreadyReimbursedForCompensation = GetSumValueAlreadyReimbursed() == null ? null : (decimal)GetSumValueAlreadyReimbursed();
            }
            mileageExplanation.Value = mileageValueToReimburse;

            return mileageExplanation;
        }

        /// <summary>
        /// Same condition FillMileageForm uses to leave the view.
        /// </summary>
        public bool ShouldExitMileageView(List<ExtendedVehicle> assignablesVehicles)
        {
            return SettingsHelpers.ShouldBlockAddPersonalVehicles(model.CompanySettings) && assignablesVehicles.IsNullOrEmpty();
        }

        /// <summary>
        /// Only the empty-equation marker is replaced, and only when the value-to-reimburse box has
        /// text; any other equation is returned unchanged.
        /// </summary>
        private string GetMileageEquationOrValueToReimburse(string mileageEquation)
        {
            if (string.Equals(mileageEquation, Constants.EmptyEquation, StringComparison.OrdinalIgnoreCase) && !ValueToReimburseBox.Text.IsNullOrEmpty())
            {
                return ValueToReimburseBox.Text + " " + mileageCurrency;
            }

            return mileageEquation;
        }
    }
}
