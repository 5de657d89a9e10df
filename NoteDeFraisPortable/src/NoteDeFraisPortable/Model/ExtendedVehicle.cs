using Bratera.Service;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.WebService;
using System;
using System.Collections.Generic;
using BaseResponse = Bratera.Service.BaseResponse;
using System.Linq;
using System.Collections.Immutable;
using System.Runtime.Serialization;
using Bratera.Service;
using Bratera.Service.Common;
using Bratera.Helpers;
using Bratera.Service.Common.Model.Mileages;
using Newtonsoft.Json;
using NoteDeFraisPortable.Model.Service;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Service.Common.Model;
namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Parallèle aux classes VehicleAssignments et Vehicle.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public partial class ExtendedVehicle : Vehicle, IWithLastChangedBy, IWfElement<VehicleState>, IWithSyncState, IWithId, IPersistentObject, IReadOnly
    {
        #region Private fields

        private readonly decimal lastYearDistanceInKm;

        [DataMember(Name = "L")]
        private LocContext locContext;

        private bool hasWorkFlowByVehicle;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructeur.
        /// </summary>
        [JsonConstructor]
        public ExtendedVehicle()
        {}

        /// <summary>
        /// Constructeur à partir d'un véhicule stocké en base locale.
        /// </summary>
        public ExtendedVehicle(VehicleInDb vehicleInDb, LocContext locContext, bool hasWorkFlowByVehicles)
        {
            Id = vehicleInDb.Id;
            this.locContext = locContext;
            SyncVersion = vehicleInDb.SyncVersion;
            State = vehicleInDb.State;
            HasWorkFlowByVehicle = hasWorkFlowByVehicles;
            CurrentValidator_Id = vehicleInDb.CurrentValidator_Id;
            Name = vehicleInDb.Name;
            Company_Id = vehicleInDb.Company_Id;
            InternalVehicleType = vehicleInDb.InternalVehicleType;
            VehicleType = vehicleInDb.VehicleType;
        }

        /// <summary>
        /// constructeur de copie.
        /// </summary>
        /// <param name="vehicle">l'instance a copier.</param>
        internal ExtendedVehicle(ExtendedVehicle vehicle)
        {
            this.MemberwiseUpdateUsing(vehicle);
        }

        #endregion

        #region Public methods
        /// <summary>
        /// Constructeur.
        /// </summary>
        /// <param name="vehicle">Le véhicule à affecter.</param>
        /// <param name="allInvoicesWithThisVehicle">La liste des invoices lié au véhicule.</param>
        /// <param name="locContext"></param>
        /// <param name="hasWorkFlowByVehicle"></param>
        /// <param name="owner">The account owner.</param>
        /// <param name="callerAndCompany">The caller and its company.</param>
        /// <param name="overrideUtcNow">Used in tests to choose current date instead of UtcNow</param>
        public ExtendedVehicle(Vehicle vehicle, IEnumerable<ExtendedInvoice> allInvoicesWithThisVehicle, LocContext locContext, bool hasWorkFlowByVehicle, UserAndLogin owner = null, UserAndCompany callerAndCompany = null, DateTime? overrideUtcNow = null, List<ExtendedVehicleAssignment> vehicleAssignments = null, bool? isReadOnly = null, string currentValidatorFullName = null)
        {
            HasWorkFlowByVehicle = hasWorkFlowByVehicle;
            CurrentValidator_Id = vehicle.CurrentValidator_Id;
            LastValidatorReminderDate = vehicle.LastValidatorReminderDate;
            Comments = vehicle.Comments;
            this.MemberwiseUpdateUsing(vehicle);
            // This must come after MemberwiseUpdateUsing, because LastYearDistanceKm is only
            // filled by that copy. The field is readonly, so it can only be set here and in the
            // other constructors; the other constructors leave it at 0.
            lastYearDistanceInKm = LastYearDistanceKm ?? 0;
            VehicleAssignments = vehicleAssignments;
            if (allInvoicesWithThisVehicle != null)
                InvoiceList = allInvoicesWithThisVehicle.ToList();
            // CurrentYear must be set before CurrentYearKm is computed. With hasMileagePerPeriod
            // left false, the computation is a whole-year total. That total includes the distance
            // declared outside the app for that year.
            CurrentYear = (overrideUtcNow ?? DateTime.UtcNow).Year;
            // With no pivots the result array has a single slot, so index 0 is the whole-year
            // total.
            CurrentYearKm = ComputeCumulativeDistance(CurrentYear, DistanceUnitEnum.Km, false, mileageConfigCumulType: CumulTypes.SameRatePeriod)[0];
            this.locContext = locContext;
            if (owner != null)
            {
                OwnerId = owner.Id;
                OwnerFirstName = ((UpdateSettingsInputWithoutConfiguration)owner).FirstName;
                OwnerLastName = ((UpdateSettingsInputWithoutConfiguration)owner).LastName;
                OwnerFullName = owner.FullName;
                OwnerMail = owner.Mail;
                OwnerPayId = owner.PayId;
            }
            if (isReadOnly != null)
            {
                IsReadOnly = isReadOnly.Value;
            }
            if (callerAndCompany != null)
                MileageHelpers.SetVehiclesLastYearDistanceAccordingToCompanyAndUserSettings(new List<Vehicle> { this }, callerAndCompany);
            CurrentValidatorFullName = currentValidatorFullName;
        }
        /// <summary>
        /// Permet de recuperer le kilométrage d'un véhicule pour une année donnée (en distance).
        /// </summary>
        /// <param name="year">L'année choisie.</param>
        /// <param name="distanceUnit">L'unité de distance choisie.</param>
        /// <param name="bringOnlyReimbursableInvoices">Inclure seulement les invoices à remboursés</param>
        /// <param name="missionStateFilter">Inclure les invoices via le missionstate</param>
        /// <param name="hasMileagePerPeriod"></param>
        /// <param name="mileageConfigPeriodStartDate"></param>
        /// <param name="mileageConfigPeriodEndDate"></param>
        /// <param name="pivotsForIsTripMileage"></param>
        /// <param name="dateFK"></param>
        /// <param name="mileageConfigCumulType"></param>
        /// <returns></returns>
        public decimal[] ComputeCumulativeDistance(int year, DistanceUnitEnum distanceUnit, bool bringOnlyReimbursableInvoices = false, MissionState? missionStateFilter = null, bool hasMileagePerPeriod = false, DateTime? mileageConfigPeriodStartDate = null, DateTime? mileageConfigPeriodEndDate = null, int[] pivotsForIsTripMileage = null, DateTime? dateFK = null, CumulTypes mileageConfigCumulType = CumulTypes.SameRatePeriod, ValueTuple<bool, ImmutableHashSet<Guid>>? cumulateByIkrateInfo = null, Guid? editedInvoiceId = null)
        {
            // One slot per band between pivots, plus one. For example, pivots {100, 500} give 3
            // slots: below 100, 100 to 500, and above 500. Without pivots there is a single total
            // slot.
            decimal[] valueIndexes = pivotsForIsTripMileage.IsNullOrEmpty() ? new decimal[1] : new decimal[pivotsForIsTripMileage.Length + 1];
            bool isCurrentPeriod = hasMileagePerPeriod && mileageConfigCumulType == CumulTypes.SameRatePeriod;
            // The distance declared outside the app is added only to a whole-year, non-pivot
            // total. It is never added to a same-rate period total or to per-band totals.
            decimal outsideBrateraDistance = (isCurrentPeriod || (!pivotsForIsTripMileage.IsNullOrEmpty())) ? 0 : GetOutsideBrateraDistance(year, distanceUnit);

            // Without linked invoices, the total is just the outside distance. In pivot mode it is
            // the zeroed band array.
            if (InvoiceList == null)
                return pivotsForIsTripMileage.IsNullOrEmpty() ? new[] { outsideBrateraDistance } : valueIndexes;

            List<ExtendedInvoice> invoicesWithExtraData;
            // The period window is used only when dateFK falls inside the configured period.
            // Otherwise the whole calendar year applies, even in per-period mode.
            if (isCurrentPeriod
                && mileageConfigPeriodStartDate.HasValue
                && mileageConfigPeriodEndDate.HasValue
                && dateFK.HasValue
                && dateFK <= mileageConfigPeriodEndDate
                && dateFK >= mileageConfigPeriodStartDate)
            {
                // An invoice with no invoice date is tested against the period start by its
                // creation date. It is tested against the period end by the current UTC time, so
                // an undated invoice drops out once the period is over.
                invoicesWithExtraData = InvoiceList.Where(i => i.CategoryExtraDataStr != null
                                          && (i.GetDateInvoice() ?? i.DateCreation) >= mileageConfigPeriodStartDate.Value
                                          && (i.GetDateInvoice() ?? DateTime.UtcNow) <= mileageConfigPeriodEndDate.Value
                                          && (!missionStateFilter.HasValue || i.Mission?.State == missionStateFilter.Value)).ToList();
            }
            else
            {
                // An undated invoice counts in the year of its creation date.
                invoicesWithExtraData = InvoiceList.Where(i => i.CategoryExtraDataStr != null
                                          && (i.GetDateInvoice() ?? i.DateCreation).Year == year
                                          && (!missionStateFilter.HasValue || i.Mission?.State == missionStateFilter.Value)).ToList();
            }
            //Filtering on one ikrate per vehicle if option is activated and ikrates with differents uuid
            //we want to compute invoices beloning to same ikrate base on option activated and ikratesId params
            if (cumulateByIkrateInfo?.Item1 == true && !cumulateByIkrateInfo.Value.Item2.IsNullOrEmpty())
            {
                // This runs only when the option is on and at least one ikrate id is given. A null
                // or empty set keeps every invoice for the vehicle.
                invoicesWithExtraData = ComputesMileage.GetInvoicesByIkrate(cumulateByIkrateInfo.Value.Item2,
                                                                            invoicesWithExtraData,
                                                                            editedInvoiceId,
                                                                            invoicesWithExtraData);
            }
            // Credits are removed last, after the date, mission and ikrate filters. A credit only
            // cancels its source if both survived those filters.
            invoicesWithExtraData = GetInvoicesExceptCreditAndCredited(invoicesWithExtraData);

            // This must match the early return above, so that an empty selection still yields the
            // outside distance.
            if (!invoicesWithExtraData.Any())
                return pivotsForIsTripMileage.IsNullOrEmpty() ? new[] { outsideBrateraDistance } : valueIndexes;

            if (!pivotsForIsTripMileage.IsNullOrEmpty())
            {
                foreach (ExtendedInvoice invoice in invoicesWithExtraData)
                {
                    int occurence = invoice.GetMileageExpenses().Occurence;
                    // A distance counts unless it is explicitly marked not to reimburse and only
                    // reimbursable invoices were asked for. A null ToReimburse counts as
                    // reimbursable.
                    decimal distance = invoice.GetMileageExpenses().ToReimburse != false || bringOnlyReimbursableInvoices == false ? invoice.GetMileageExpenses().GetDistanceFromMileageExpenses(distanceUnit) : 0;
                    // Each invoice's distance and occurrence count are spread over the band slots
                    // of valueIndexes by the helper.
                    MileageHelpers.SetCumulatedDistanceForByTripMileages(pivotsForIsTripMileage, valueIndexes, occurence, distance, false);
                }
            }
            else
            {
                // Each invoice is clamped at 0, so a negative distance never lowers the total. For
                // example, distances 40, -10 and 25 sum to 65.
                outsideBrateraDistance += invoicesWithExtraData.Sum(i => Math.Max(0, i.GetMileageExpenses()?.ToReimburse != false || bringOnlyReimbursableInvoices == false ? i.GetMileageExpenses().GetDistanceFromMileageExpenses(distanceUnit) : 0));
                valueIndexes[0] = outsideBrateraDistance;
            }
            return valueIndexes;
        }

        /// <summary>
        /// Drops both credit notes and the invoices they credit. The list passed in is modified in
        /// place by RemoveAll, and a filtered copy is then returned.
        /// </summary>
        public List<ExtendedInvoice> GetInvoicesExceptCreditAndCredited(List<ExtendedInvoice> extendedInvoicesList)
        {
            // A null or empty list is returned as is, so callers may get null back.
            if (extendedInvoicesList.IsNullOrEmpty())
                return extendedInvoicesList;

            // These are the ids of invoices that some credit in this list points to. Distinct
            // avoids repeated removals when several credits share one source.
            var creditIdList = extendedInvoicesList.Where(i => i.CreditSource_Id.HasValue)?.Select(i => i.CreditSource_Id)?.Distinct().ToList();

            if (!creditIdList.IsNullOrEmpty())
            {
                foreach (var thisYearCreditInvoiceId in creditIdList)
                {
                    // This removes the credited originals. A credited invoice that is not in this
                    // list is left untouched.
                    extendedInvoicesList.RemoveAll(item => item.Id == thisYearCreditInvoiceId.Value);
                }
                // Only now are the credit notes themselves removed. Doing this before the loop
                // would lose the source ids.
                extendedInvoicesList = extendedInvoicesList.Where(i => !i.CreditSource_Id.HasValue).ToList();
            }

            return extendedInvoicesList;
        }

        /// <summary>
        /// Sums reimbursed amounts, not distances, over invoices dated in the same year as the
        /// given element. Both the roundNumber and missionStateFilter parameters are used.
        /// </summary>
        public decimal ComputeReimburseCumulativeDistance<T>(T invoice, int roundNumber = 2, MissionState? missionStateFilter = null, bool useInvoiceValueToReiumburse = false)
            where T : NoteDeFraisPortable.Helpers.IExportableElement
        {
            if (InvoiceList.IsNullOrEmpty())
                return 0;

            // The year comes from the invoice date, or from the creation date when there is none.
            // Invoices with a blank extra-data string are skipped here, unlike the null-only test
            // in ComputeCumulativeDistance.
            var invoicesWithCategoryExtraData = InvoiceList.FindAll(i => !string.IsNullOrWhiteSpace(i.CategoryExtraDataStr)
                                                                         && i.GetDateInvoiceOrDateCreation().Year == ((IInvoiceBaseWithoutRawData)invoice).GetDateInvoiceOrDateCreation().Year
                                                                         && (!missionStateFilter.HasValue || i.Mission?.State == missionStateFilter.Value));
            if (!invoicesWithCategoryExtraData.Any())
                return 0;

            // A missing ValueToReimburse counts as 0, and negatives are clamped to 0.
            decimal outsideBrateraDistance = invoicesWithCategoryExtraData.Sum(i => Math.Max(0, i.ValueToReimburse.GetValueOrDefault()));
            // Math.Round defaults to banker's rounding, so with 2 digits 12.345 gives 12.34.
            return Math.Round(outsideBrateraDistance, roundNumber);
        }
        /// <summary>
        /// Gets the outside bratera distance of the current vehicle
        /// </summary>
        /// <param name="year">The year to get the outside bratera distance</param>
        /// <param name="distanceUnit">The unit in which to measure the distance</param>
        /// <returns>
        /// The outside bratera distance
        /// </returns>
        public decimal GetOutsideBrateraDistance(int year, DistanceUnitEnum distanceUnit)
        {
            decimal currentYearOutsideBrateraDistance;
            decimal lastYearOutsideBrateraDistance;

            if (distanceUnit == DistanceUnitEnum.Km)
            {
                currentYearOutsideBrateraDistance = CreationYearKm;
                lastYearOutsideBrateraDistance = lastYearDistanceInKm;
            }
            else
            {
                // A stored miles value wins over conversion. This avoids a round-trip error when
                // the user entered miles.
                currentYearOutsideBrateraDistance = CreationYearMiles ??
                                                    MileageHelpers.ConvertDistanceFromKmToMile(CreationYearKm);
                // Last year is stored in km only, so in miles it is always converted.
                lastYearOutsideBrateraDistance = MileageHelpers.ConvertDistanceFromKmToMile(lastYearDistanceInKm);
            }
            // The reference year is the one in which the vehicle's distances were last updated,
            // not the current calendar year.
            var vehicleCurrentYear = MileageHelpers.GetVehicleLastUpdatedDistancesYear(this);

            if (year == vehicleCurrentYear)
            {
                return currentYearOutsideBrateraDistance;
            }
            else if (year == (vehicleCurrentYear - 1))
            {
                return lastYearOutsideBrateraDistance;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Sets the current locContext of the vehicle with the new one.
        /// </summary>
        /// <param name="locContext">The new loc context.</param>
        public void SetLocContext(LocContext locContext)
        {
            this.locContext = locContext;
        }
        #endregion

        #region Public properties
        /// <summary>
        /// L'année courante.
        /// </summary>
        [DataMember]
        public int CurrentYear { get; set; }

        /// <summary>
        /// Le kilometrage de l'année courante.
        /// </summary>
        [DataMember]
        [ExportableProperty("GenExport.Vehicle.CurrentYearKm", 12)]
        public decimal CurrentYearKm { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public Guid? OwnerId { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string OwnerFirstName { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string OwnerLastName { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        [ExportableProperty("GenExport.Vehicle.OwnerFullName", 3)]
        public string OwnerFullName { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        [ExportableProperty("GenExport.Vehicle.OwnerMail", 4)]
        public string OwnerMail { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        [ExportableProperty("GenExport.Vehicle.OwnerPayId", 5)]
        public string OwnerPayId { get; set; }

        /// <summary>
        /// Liste des invoices associée à un véhicule
        /// </summary>
        [IgnoreDataMember]
        public List<ExtendedInvoice> InvoiceList { get; set; }

        /// <summary>
        /// Liste des VehicleAssignment associés à un véhicule.
        /// </summary>
        [DataMember]
        public List<ExtendedVehicleAssignment> VehicleAssignments { get; set; }

        [DataMember]
        public string CurrentValidatorFullName { get; set; }

        [DataMember(IsRequired = false)]
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// tag list
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        [ExportableProperty("Integration.Object.Tags", 8)]
        public List<ExtendedTag> Tags { get; set; }

        #region non serialized
        /// <summary>
        /// HasWorkFlowByVehicle
        /// </summary>
        [SQLite.Net.Attributes.Ignore]
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public bool HasWorkFlowByVehicle
        {
            get
            {
                // Reading this getter also rewrites State. A professional vehicle, or any vehicle
                // when the workflow is off, is forced to Approved unless it is Ready. Reading it
                // has a side effect, and the constructors set this property before or after State
                // in differing orders.
                State = !IsProfessionalVehicle() && hasWorkFlowByVehicle || State == VehicleState.Ready ? State : VehicleState.Approved;
                return hasWorkFlowByVehicle;
            }
            set { hasWorkFlowByVehicle = value; }
        }


        /// <summary>
        /// statut du véhicule.
        /// </summary>
        [SQLite.Net.Attributes.Ignore]
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        [ExportableProperty("GenExport.Vehicle.State", 13)]
        public string StateStr
        {
            get
            {
                LocalizationManager locManager = GetLocalizationManager();
                // The last argument is true when no approval workflow applies to this vehicle.
                return VehiclesHelpers.GetStateStrIfNeeded(State, locManager, IsActive, IsProfessionalVehicle() || !HasWorkFlowByVehicle);
            }
        }

        /// <summary>
        /// La string localisée du tooltip en fonction du statut.
        /// </summary>
        [SQLite.Net.Attributes.Ignore]
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public string TooltipStateStr
        {
            get
            {
                LocalizationManager locManager = GetLocalizationManager();
                return VehiclesHelpers.GetTooltipStrIfNeeded(State, locManager, IsActive, IsProfessionalVehicle() || !HasWorkFlowByVehicle);
            }
        }

        /// <summary>
        /// La brush associée au statut courant du véhicule et aux settings associés.
        /// doit renvoyer Brush mais ne renvoie qu'une couleur a cause de LocalLibrary (en attendant de faire renvoyer à GetStateColorForOldMobile un Brush).
        /// </summary>
        [SQLite.Net.Attributes.Ignore]
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public object StateColor
        {
            get
            {
                var state = GetVehicleStateForStateColor();
                // Without a running view model, for example on the server, this falls back to the
                // plain colour.
                return ViewModel.Current?.GetPlatformSpecificStateColor(state) ?? StateStyle.GetStateColorForOldMobile(state);
            }
        }

        /// <summary>
        /// La brush associée au statut courant du véhicule et aux settings associés.
        /// </summary>
        [SQLite.Net.Attributes.Ignore]
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public StateStyle StateStyle => StateStyle.GetStateStyle(GetVehicleStateForStateColor());

        /// <summary>
        /// Active vehicles use the same forcing rule as the HasWorkFlowByVehicle getter, but
        /// without writing to State. Inactive vehicles in a workflow keep their own state; all
        /// others show as Disabled.
        /// </summary>
        private VehicleState GetVehicleStateForStateColor()
        {
            if (IsActive)
            {
                return !IsProfessionalVehicle() && hasWorkFlowByVehicle || State == VehicleState.Ready ? State : VehicleState.Approved;
            }
            // Reading HasWorkFlowByVehicle here still triggers its State rewrite.
            if (HasWorkFlowByVehicle && !IsProfessionalVehicle()) // if is ready or submitted 
            {
                return State; // we show the same state than the one on the mobile (ready or submitted)
            }
            return VehicleState.Disabled;
        }

        /// <summary>
        /// Gets the localization manager.
        /// </summary>
        /// <returns>return the mobile loc_context or the locContext with all the resources or null if both of those value doesn't exist.</returns>
        private LocalizationManager GetLocalizationManager()
        {
            // The mobile view model's localization takes precedence over the serialized
            // locContext. The result is null when neither exists, and callers dereference it.
            if (ViewModel.Current != null)
            {
                return ViewModel.Current.Localization;
            }
            if (locContext != null)
            {
                return LocalizationManager.GetLocalizationManager(locContext);
            }
            return null;
        }

        /// <summary>
        /// Le nom du vehicule tronqué s'il est trop long.
        /// </summary>
        [SQLite.Net.Attributes.Ignore]
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public string TruncatedName
        {
            get
            {
                if (Name == null)
                {
                    return null;
                }
                else if (Name.Length > 16)
                {
                    return Name.Substring(0, 13) + "...";
                }
                else
                {
                    return Name;
                }
            }
        }

        [SQLite.Net.Attributes.Ignore]
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public decimal CurrentYearMiles
        {
            get { return MileageHelpers.ConvertDistanceFromKmToMile(CurrentYearKm); }
        }

        [SQLite.Net.Attributes.Ignore]
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public decimal? CurrentYearDistance
        {
            get
            {
                // Null means no unit can be chosen, which happens outside the mobile app.
                if (ViewModel.Current == null)
                {
                    return null;
                }
                var distanceUnitForCompanyLocalization = ViewModel.Current.GetDistanceUnit();
                switch (distanceUnitForCompanyLocalization)
                {
                    case DistanceUnitEnum.Km:
                        return CurrentYearKm;
                    case DistanceUnitEnum.Mile:
                        // Miles are rounded up. For example, 10.2 miles shows as 11.
                        return Math.Ceiling(CurrentYearMiles);
                }
                // Any unit other than Km or Mile falls back to km.
                return CurrentYearKm;
            }
        }

        [SQLite.Net.Attributes.Ignore]
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public string DistanceUnitSymbol
        {
            get
            {
                if (ViewModel.Current == null)
                {
                    return string.Empty;
                }
                return ViewModel.Current.GetDistanceUnitSymbol();
            }
        }
        /// <summary>
        /// Returns list of userIds to receive the validation or rejection or vehicles approval.
        /// </summary>
        /// <param name="owner">The user who owns this vehicle and its WF process.</param>
        /// <param name="receiverUserFunction">The user function of the receiver of the notification.</param>
        /// <param name="hasWorkflowWithReviewer">if there is a reviewer for the element, it will be included in the list of users to receive the notification</param>
        /// <param name="ownerAccountant">Ignored for vehicles.</param>
        /// <param name="operation">Ignored for vehicles</param>
        public List<Guid> GetReceiverIds(UserAndLogin owner, out InternalUserFunction receiverUserFunction, bool hasWorkflowWithReviewer, Guid? ownerAccountant = null, OperationType? operation = null)
        {
            //used to check if we need to notify the owner of validator missing on project items to complete the vehicle
            GetProjectValidatorsId(owner, false, out bool hasItemsWithoutProjectValidator);
            // Both calls are made only for their out flags. Vehicles always report false there,
            // and the returned sets are discarded.
            GetProjectReviewersIds(owner, false, out bool hasItemsWithoutProjectReviewer, hasWorkflowWithReviewer);
            // A submitted vehicle with a known validator notifies that validator. Every other case
            // notifies the owner as an employee.
            if (State == VehicleState.Submitted && CurrentValidator_Id.HasValue)
            {
                receiverUserFunction = InternalUserFunction.Validator;
                return new List<Guid> { CurrentValidator_Id.Value };
            }
            //by default Vehicles start in Active mode so this line will be used ONLY for ACTIVE vehicles,
            //notify the owner - information vehicle approved
            receiverUserFunction = InternalUserFunction.Employee;
            return new List<Guid> { owner.Id };
        }

        /// <summary>
        /// Here to fit the interface, associate project is not used for vehicle.
        /// </summary>
        /// <param name="owner">NA</param>
        /// <param name="shouldGetOwnerAsValidator">NA</param>
        /// <param name="hasItemsWithoutProjectValidator">NA</param>
        /// <returns></returns>
        public HashSet<Guid> GetProjectValidatorsId(UserAndLogin owner, bool shouldGetOwnerAsValidator, out bool hasItemsWithoutProjectValidator)
        {
            hasItemsWithoutProjectValidator = false;
            return new HashSet<Guid>();
        }

        /// <summary>
        /// Here to fit the interface, associate project is not used for vehicle.
        /// </summary>
        /// <param name="owner">NA</param>
        /// <param name="shouldGetOwnerAsReviewer">NA</param>
        /// <param name="hasItemsWithoutProjectReviewer">NA</param>
        /// <param name="hasWorkflowWithReviewer">NA</param>
        /// <returns></returns>
        public HashSet<Guid> GetProjectReviewersIds(UserAndLogin owner, bool shouldGetOwnerAsReviewer, out bool hasItemsWithoutProjectReviewer, bool hasWorkflowWithReviewer)
        {
            hasItemsWithoutProjectReviewer = false;
            return new HashSet<Guid>();
        }

        /// <summary>
        /// Used in Core flow: Called when the input is valid but before doing
        /// the treatments to allow specific pre-processing
        /// If the element can be OnBehalf, this method should also fix
        /// the userfunction variable in addition of the required parameters
        /// </summary>
        /// <param name="caller">The caller. Used to get the language of any emails sent to the user.</param>
        /// <param name="owner"> The owner. The list of users will be different if the caller is the owner or if the caller acts on behalf of the owner. Used also to get the language to any emails sent.</param>
        /// <param name="updateInput">The update input.</param>
        /// <param name="userFunction">Type of user which is doing the action</param>
        /// <param name="isManagerReviewerOrValidator"></param>
        public void FixUserFunctionAndOperation(UserAndLogin caller, IUserAndLogin owner, IUpdateWfElementStateInput updateInput, ref UserFunction? userFunction, bool isManagerReviewerOrValidator) { }

        /// <summary>
        /// Determines whether [is valid wf element] [the specified operation type].
        /// </summary>
        /// <param name="operationType">Type of the operation.</param>
        /// <param name="errorTuple">The error tuple.</param>
        /// <param name="hasWorkflowByVehicles">if true, indicates that professional vehicle has a workflow.</param>
        /// <returns>
        ///   <c>true</c> if [is valid wf element] [the specified operation type]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsValidWfElement(OperationType operationType, out Tuple<ResultCodeEnum, string> errorTuple, bool hasWorkflowByVehicles)
        {
            errorTuple = null;

            // The default enum value is the only state rejected. Neither the operation nor the
            // workflow flag is checked.
            if (State != default(VehicleState))
            {
                return true;
            }
            errorTuple = new Tuple<ResultCodeEnum, string>(ResultCodeEnum.OpNotAllowedOnObject, "vehicleUpdateStatus.invalidState");
            return false;
        }
        /// <summary>
        /// Determine whether the user is allowed to update the status.
        /// </summary>
        /// <param name="updateInput">The update input.</param>
        /// <param name="configurationSettings">The configuration settings.</param>
        /// <param name="owner">The owner of the element.</param>
        /// <param name="userFunction">The user function.</param>
        /// <param name="caller">The caller.</param>
        /// <param name="userHasBankAccount">if set to <c>true</c> [user has bank account].</param>
        /// <returns>
        /// A BaseResponse instance if the update is disallowed; otherwise null.
        /// </returns>
        public BaseResponse IsAllowedToUpdateStatus(IUpdateWfElementStateInput updateInput, Dictionary<string, string> configurationSettings, UserAndCompany owner, UserFunction? userFunction, IUserAndLogin caller, bool userHasBankAccount = false)
        {
            LocalizationManager locManager = GetLocalizationManager();
            // An admin acting on their own request is blocked according to the company
            // configuration settings.
            if (!SettingsHelpers.CanAdminUpdateHisOwnRequests(updateInput.Operation, configurationSettings, owner.Id, userFunction, ((IWithId)caller).Id))
            {
                return new BaseResponse(ResultCodeEnum.OpNotAllowedOfCaller, locManager?.GetLocalizedString("vehiclesUpdateStatus.admin.notAllowed") ?? "vehiclesUpdateStatus.admin.notAllowed");
            }
            return null;
        }

        /// <summary>
        /// Determines whether [should notify] [the specified owner].
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <returns>
        ///   <c>true</c> if [should notify] [the specified owner]; otherwise, <c>false</c>.
        /// </returns>
        public bool ShouldNotify(UserAndLogin owner)
        {
            // Notification happens only on submission, and only when the owner has a manager.
            return State == VehicleState.Submitted && owner.HasManager();
        }

        /// <summary>
        /// return the next state for the vehicle
        /// </summary>
        /// <param name="workflowChain">The workflow chain</param>
        /// <param name="isSubmit">true if the action is in submit mode, false if in update mode</param>
        /// <param name="validatorId">return the next director of the WF partOne</param>
        /// <returns></returns>
        public VehicleState? GetNextStateAndValidator(WorkflowChain workflowChain, out Guid validatorId, bool isSubmit = false)
        {
            validatorId = Guid.Empty;
            // The chain must have exactly two part-one slots. Any other count gives null and
            // leaves validatorId empty.
            if (workflowChain.PartOneValidators.Count != 2)
                return null;
            // A rejected vehicle or a fresh submit starts at slot 0. Otherwise it starts at slot
            // 1.
            var validatorIndex = (State == VehicleState.Rejected || isSubmit) ? 0 : 1;
            while (validatorIndex < 1 && !workflowChain.PartOneValidators[validatorIndex].HasValue) validatorIndex++; //jump all empty validators positions
            // validatorId is set only when slot 0 holds a value. At index 1 it stays Guid.Empty.
            if (validatorIndex < 1) //no more validators
                validatorId = workflowChain.PartOneValidators[validatorIndex].Value;
            // Index 0 maps to Active and index 1 maps to Submitted.
            VehicleState[] usedValidationStates = new[] { VehicleState.Active, VehicleState.Submitted };
            return usedValidationStates[validatorIndex];
        }

        public VehicleState GetNextStateAfterSubmit(UserAndLogin owner)
        {
            // Without an owner, the vehicle stays Active.
            if (owner == null)
                return VehicleState.Active;
            // A self-managed owner skips validation and goes straight to Approved.
            return owner.IsSelfManager() == false ? VehicleState.Submitted : VehicleState.Approved;
        }

        public List<Guid> GetExternalValidators(UserAndLogin caller)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The vehicle event that leads to the current state; on the owner's first submit an already
        /// approved vehicle counts as auto approved.
        /// </summary>
        public EventType GetEventTypeFromStateAndEventSource(WorkflowTypeEnum? workflowType, bool? hasReviewer, bool? isOwnerFirstSubmitAction, EventSource eventSource)
        {
            if (isOwnerFirstSubmitAction == true)
                return State == VehicleState.Approved ? EventType.AutoApproveVehicle : EventType.SubmitVehicle;
            switch (State)
            {
                case VehicleState.Ready:
                    return EventType.PreSubmitVehicle;
                case VehicleState.Submitted:
                    return EventType.SubmitVehicle;
                case VehicleState.Approved:
                    return EventType.ApproveVehicle;
                case VehicleState.Rejected:
                    return EventType.RejectVehicle;
                case VehicleState.Active:
                    return EventType.ValidateVehicle;
                default:
                    return EventType.DisableVehicle;
            }
        }

        public string GetIdStr()
        {
            return "vehicleId";
        }

        /// <summary>
        /// Gets the comments.
        /// </summary>
        /// <returns></returns>
        public List<Comment> GetComments()
        {
            if (Comments == null)
                return null;
            // Comments are stored as one serialized string. The last entry in that list is taken
            // as the latest comment.
            return Comments.FromSerializedString<List<Comment>>();
        }

        /// <summary>
        /// Return the latest comment added to the vehicle.
        /// </summary>
        /// <returns>The latest comment added to the vehicle</returns>
        public Comment TryGetLatestComment()
        {
            var comments = GetComments();
            if (comments == null || comments.Count == 0)
                return null;
            return comments.Last();
        }

        /// <summary>
        /// Checks if the provided event type corresponds to vehicle rejection or approval. If it does, the latest comment is return. Otherwise null is returned.
        /// </summary>
        /// <param name="wfElementEvent">The wf element event.</param>
        /// <returns>The comment associated to the event</returns>
        public Comment TryGetLatestValidationOrRejectionComment(Event wfElementEvent)
        {
            // This handles events whose type matches the current state, including automatic
            // approval, where no comment may exist.
            if ((State == VehicleState.Rejected || (State == VehicleState.Submitted && CurrentValidator_Id.HasValue) || State == VehicleState.Approved) && wfElementEvent.ElementType == ElementType.ProVehicle && wfElementEvent.EventType == this.GetEventTypeFromStateAndEventSource(null, null, null, EventSource.Default)) // to manage validation without comments (vehicle automatic clearance)
            {
                var comment = TryGetLatestComment();
                // A comment belongs to the event only if their dates differ by less than 5
                // seconds. This tolerates timestamps stored with different precision.
                if (comment != null && Math.Abs((comment.Date - wfElementEvent.EventDate).TotalSeconds) < 5) //granularity gap
                    return comment;
            }
            return null;
        }
        /// <summary>
        /// Determines whether the state is a "final" state. i.e. a state in which the
        /// WF element's status cannot be updated anymore.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [is final state]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsFinalState()
        {
            // Only Approved is final. Rejected can still be resubmitted.
            return State == VehicleState.Approved;
        }
        /// <summary>
        /// Determines whether [should set validation or rejection message].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [should set validation or rejection message]; otherwise, <c>false</c>.
        /// </returns>
        public bool ShouldSetValidationOrRejectionMessage()
        {
            return State == VehicleState.Rejected ||
                State == VehicleState.Approved;
        }

        public bool CorrectWfElementType()
        {
            return true;
        }

        public bool ShouldSendPushNotificationOnSubmit()
        {
            return true;
        }

        /// <summary>
        /// Filters the invoices based on mission status.
        /// </summary>
        /// <param name="missionStatesToFilter">The mission statuses to filter.</param>
        public void FilterInvoicesBasedOnMissionStatus(List<MissionState> missionStatesToFilter)
        {
            // Invoices without a mission are dropped too, not only those in the listed states. A
            // null InvoiceList stays null.
            InvoiceList = InvoiceList?.Where(invoice => invoice.Mission != null && !missionStatesToFilter.Contains(invoice.Mission.State))?.ToList();
        }
        #endregion
    }
}
#endregion
