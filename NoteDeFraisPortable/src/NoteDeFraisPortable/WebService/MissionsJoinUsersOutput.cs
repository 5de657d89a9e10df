/*
 * Flattens a mission and its owner's user data into one record that is sent over the data
 * contract, serialized to JSON, stored through SQLite attributes and exported column by column.
 * SetMissionDetails copies fields from a Mission and a UserAndLogin. The numeric totals and the
 * fields marked IgnoreDataMember are filled elsewhere. Computed properties turn the raw fields
 * into display text, colors and read-only flags. Localization comes from ViewModel.Current when
 * one exists, and otherwise from the LocContext passed to SetUserLocContext. Dates use the culture
 * of that LocContext's language first, then the current user's culture.
 */
using Bratera.Foundations.DotNetExtensions;
using Bratera.Foundations.Globalization;
using Bratera.Service.Common;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.DB;
using NoteDeFraisPortable.WebService.Api.Response;
using Newtonsoft.Json;
using SQLite.Net.Attributes;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService
{
    /// <summary>
    /// Members marked DataMember travel in the contract, and those marked IgnoreDataMember stay
    /// local. Computed getters marked JsonProperty are still written to JSON output.
    /// DefaultValueHandling.Ignore drops them when they are null, and Include keeps them.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    [DebuggerDisplay("Id={Id},State={State},ICount={InvoicesCount},UserMail={UserMail}")]
    public class MissionsJoinUsersOutput : ABindableWithSyncStateAndReadOnly, IMission, IReportPublicAPI, IMissionWithSumOfInvoicesTransactions
    {
        /// <summary>
        /// Comme on peut pas savoir si on récupère un code, une langue ou un locContext avec les fonctions qui utilisent le json
        /// Comme c'est une classe serialisable, inutile de faire un json ignore
        /// </summary>
        [DataMember(Name="L")]
        private LocContext locContext;

        /// <summary>
        /// Redeclared with new so the DataMember attribute can apply while the value is still
        /// stored in the base Id.
        /// </summary>
        [DataMember]
        public new Guid Id
        {
            get { return base.Id; }
            set { base.Id = value; }
        }
        [DataMember]
        [ExportableProperty("GenExport.DefaultMission.Name", 2, false, PlatformTypes.Backend | PlatformTypes.Web)]
        public string Name { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public string AccountingPeriod { get; set; }
        [DataMember]
        [ExportableProperty("GenExport.MissionOrder.DateCreation", 5, false, PlatformTypes.Backend | PlatformTypes.Web)]
        public DateTime DateCreation { get; set; }
        [DataMember]
        public decimal? Budget { get; set; }
        [DataMember]
        public MissionType MissionType { get; set; }
        [DataMember]
        [ExportableProperty("GenExport.DefaultMission.State", 11, false, PlatformTypes.Backend | PlatformTypes.Web)]
        public MissionState State { get; set; }
        [DataMember]
        public SubStatusEnum? SubStatus { get; set; }
        /// <summary>
        /// The owner fields below are set by SetMissionDetails only when a user is supplied.
        /// </summary>
        [DataMember]
        public Guid User_Id { get; set; }
        [DataMember]
        public string UserLastName { get; set; }
        [DataMember]
        public string UserFirstName { get; set; }
        [DataMember]
        [ExportableProperty("GenExport.Advance.OwnerMail", 4, false, PlatformTypes.Backend | PlatformTypes.Web)]
        public string UserMail { get; set; }
        [DataMember]
        public Guid Company_Id { get; set; }
        [DataMember]
        public Guid? Manager_Id { get; set; }
        [DataMember]
        public Guid? Accountant_Id { get; set; }
        [DataMember]
        public Guid? Reviewer_Id { get; set; }

        [DataMember]
        public int InvoicesCount { get; set; }
        [DataMember]
        [ExportableProperty("GenExport.Advance.Value", 9, false, PlatformTypes.Backend | PlatformTypes.Web)]
        public decimal Value { get; set; }
        [DataMember]
        public decimal ValueToReimburse { get; set; }
        [DataMember]
        public decimal ValueInLocalCurrency { get; set; }
        [DataMember]
        public decimal? BookingsTotalValueInLocalCurrency { get; set; }
        [DataMember]
        public int BookingsCount { get; set; }
        [DataMember]
        public decimal ValueToReimburseInLocalCurrency { get; set; }
        [DataMember]
        public decimal? InvoicesTransactionsSumInCurrency { get; set; }
        /// <summary>
        /// NotPersisted keeps it out of storage, and EmitDefaultValue=false omits it from the
        /// contract while it is null.
        /// </summary>
        [NotPersisted]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public bool? HasInvoicesWithPendingTransaction { get; set; }
        /// <summary>
        /// Ordinal string comparison: "EUR" against "USD" gives true, and two null currencies give
        /// false. Ignore keeps it out of the table and IgnoreDataMember out of the contract.
        /// </summary>
        [Ignore,IgnoreDataMember]
        public bool ShouldDisplayValueInLocalCurrency => UserCurrency != UserLocalCurrency;

        [DataMember]
        [ExportableProperty("GenExport.MissionOrder.StartDate", 6, false, PlatformTypes.Backend | PlatformTypes.Web)]
        public DateTime StartDate { get; set; }
        [DataMember]
        public string StartDateForMileageExpenses { get; set; }
        [DataMember]
        [ExportableProperty("GenExport.DefaultMission.EndDate", 7, false, PlatformTypes.Backend | PlatformTypes.Web)]
        public DateTime EndDate { get; set; }
        [DataMember]
        public DateTime? EventDate { get; set; }
        [DataMember]
        public DateTime? LastValidatorReminderDate { get; set; }
        [DataMember(IsRequired = false)]
        public string UserCurrency { get; set; }
        [DataMember]
        public string UserLocalCurrency { get; set; }
        [DataMember]
        [ExportableProperty("GenExport.DefaultMission.IdShort", 1, false, PlatformTypes.Backend | PlatformTypes.Web)]
        public string IdShort { get; set; }

        [DataMember]
        public Guid? CurrentValidator_Id { get; set; }

        [DataMember]
        public SyncState SyncState { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public int InvoiceAttachedFilesCount { get; set; }

        [DataMember(IsRequired = false,EmitDefaultValue=false)]
        public string MissionOrderDetails { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public DateTime? MissionOrderStartDate { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        [ExportableProperty("GenExport.MissionOrder.EndDate", 7, false, PlatformTypes.Backend | PlatformTypes.Web)]
        public DateTime? MissionOrderEndDate { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        [ExportableProperty("GenExport.MissionOrder.departure", 8, false, PlatformTypes.Backend | PlatformTypes.Web)]
        public string MissionOrderDeparture { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        [ExportableProperty("GenExport.MissionOrder.Destination", 8, false, PlatformTypes.Backend | PlatformTypes.Web)]
        public string MissionOrderDestination { get; set; }

        [DataMember]
        public List<string> IntegrationErrors { get; set; }

        /// <summary>
        /// These three project values never cross the contract; they only feed ProjectFullName.
        /// </summary>
        [IgnoreDataMember]
        public string ProjectName { get; set; }

        [IgnoreDataMember]
        public string ProjectRef { get; set; }

        [IgnoreDataMember]
        public string ProjectExternalId { get; set; }

        [DataMember]
        public string FieldsPositionsStr { get; set; }

        [DataMember]
        public List<Tag> Tags { get; set; }

        [DataMember]
        public bool HasIssues { get; set; }

        [DataMember]
        public bool HasIssuesOnlyApproversCanSee { get; set; }

        [DataMember]
        public Guid? RestitutionParent_Id { get; set; }

        [DataMember]
        public int AttachedFilesCount { get; set; }

        /// <summary>
        /// The PayId values are copied from the owner in SetMissionDetails for export use and are
        /// not serialized.
        /// </summary>
        [IgnoreDataMember]
        [ExportableProperty("GenExport.DefaultKeys.OwnerPayId",4,false,PlatformTypes.Backend | PlatformTypes.Web)]
        public string PayId { get; set; }
        [IgnoreDataMember]
        public string PayId2 { get; set; }
        [IgnoreDataMember]
        public string PayId3 { get; set; }
        [IgnoreDataMember]
        public string PayId4 { get; set; }
        [IgnoreDataMember]
        public string PayId5 { get; set; }
        [IgnoreDataMember]
        public string PayId6 { get; set; }
        [IgnoreDataMember]
        [ExportableProperty("GenExport.Advance.Description", 13, false, PlatformTypes.Backend | PlatformTypes.Web)]
        public string AdvanceDescription { get; set; }
        /// <summary>
        /// AdvanceCurrency formats RemainingBalance, while RemainingBalanceInCurrency is formatted
        /// with UserCurrency.
        /// </summary>
        [DataMember(IsRequired = false,EmitDefaultValue=false)]
        [ExportableProperty("GenExport.Advance.Currency", 10, false, PlatformTypes.Backend | PlatformTypes.Web)]
        public string AdvanceCurrency { get; set; }
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public decimal? RemainingBalance { get; set; }
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public decimal? RemainingBalanceInCurrency { get; set; }

        [IgnoreDataMember]
        [ExportableProperty("GenExport.Advance.Project", 12, false, PlatformTypes.Backend | PlatformTypes.Web)]
        public string ProjectFullName
        {
            get
            {
                // With ref "P1" and name "Alpha" this gives "P1 - Alpha", but a ref of "-" or
                // "alpha" gives just "Alpha". Without a ref, an external id "X9" gives "X9 -
                // Alpha", and an empty or "-" id gives just the name.
                if (!string.IsNullOrWhiteSpace(ProjectRef))
                    return (ProjectRef != "-" && !string.Equals(ProjectRef, ProjectName, StringComparison.OrdinalIgnoreCase)) ? ProjectRef +" - "+ProjectName : ProjectName;
                else
                    return (string.IsNullOrWhiteSpace(ProjectExternalId) || ProjectExternalId == "-") ? ProjectName : ProjectExternalId+" - "+ProjectName;
            }
        }

        /// <summary>
        /// Pour truncated name, avec cette astuce on peut utiliser le json serializeur standard et les webservices récupèrent un champ calculé par le serveur
        /// Comme les clients Old sont souvent la au moment des déploiements, soyons prudents
        /// </summary>
        [IgnoreDataMember]
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string TruncatedName
        {
            get
            {
                if (Name == null)
                    return null;

                // Names longer than 30 characters become their first 25 plus "...", so a
                // 40-character name yields 28 characters. Names of 26 to 30 characters are kept
                // whole.
                if (Name.Length > 30) // #CheckStringOk
                    return Name.Substring(0, 25) + "...";

                return Name;
            }
        }

        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        [ExportableProperty("GenExport.DefaultMission.UserFullName", 3, false, PlatformTypes.Backend | PlatformTypes.Web)]
        public string UserFullName
        {
            get
            {
                // The mail is used only when either name part is null. Empty strings still go
                // through the concatenation, so "" and "Doe" give " Doe".
                return UserFirstName == null || UserLastName == null ? UserAndLogin.GetFullNameFromEmail(UserMail)
                    : UserFirstName + " " + UserLastName; // #CheckStringOk
            }
        }

        [IgnoreDataMember]
        public bool HasTags => !Tags.IsNullOrEmpty();

        [IgnoreDataMember] 
        public string TagsStr => !HasTags ? string.Empty : string.Join(" - ", Tags?.Select(tag => tag.Name)); // #CheckStringOk

        [IgnoreDataMember]
        public string TruncatedUserFullName
        {
            get
            {
                // Same rule as TruncatedName: over 30 characters it is cut to 25 plus "...".
                // UserFullName is recomputed on each read.
                if (UserFullName == null)
                    return null;

                if (UserFullName.Length > 30) // #CheckStringOk
                    return UserFullName.Substring(0, 25) + "...";

                return UserFullName;
            }
        }

        /// <summary>
        /// A null locContext or an unknown language makes GetCultureInfo return null, so the
        /// current user's culture is used instead.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public string StartDateStr => StartDate.ToLocalizedShortDateString(BaseLocalizedResourceManager.GetCultureInfo(locContext?.UserLanguage, null) ?? ViewModel.Current.User.GetCulture());
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public string EndDateStr => EndDate.ToLocalizedShortDateString(BaseLocalizedResourceManager.GetCultureInfo(locContext?.UserLanguage, null) ?? ViewModel.Current.User.GetCulture());


        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public string StateStr
        {
            get
            {
                // The manager may be null when neither a view model nor a locContext is available;
                // it is passed to the helper as is.
                var loc = GetLocalizationManager();
                return MissionsHelpers.GetInValidationStateStrIfNeeded(State, CurrentValidator_Id, loc);
            }
        }

        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public object StateColor
        {
            get
            {
                // Le vm peut ne pas être initialisé selon l'endroit où cette propriété est appelée
                return ViewModel.Current?.GetPlatformSpecificStateColor(State) ?? StateStyle.GetStateColorForOldMobile(State);
            }
        }

        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public StateStyle StateStyle
        {
            get
            {
                // A state that counts as in validation for the current validator overrides the
                // per-state style with the yellow one.
                return MissionsHelpers.IsInValidationState(State, CurrentValidator_Id) ? StateStyle.GetStateStyleByColor("yellow") : StateStyle.GetStateStyle(State);
            }
        }

        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public object StateColorHexa
        {
            get
            {
                // Unlike StateStyle and StateColor, this always uses the plain per-state color for
                // older mobile clients and ignores the validator.
                return StateStyle.GetStateColorForOldMobile(State);
            }
        }

        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public string ReadOnlyReason
        {
            get
            {
                // Needs a localization source: without ViewModel.Current or a locContext the
                // reason stays null even for a read-only mission.
                var loc = GetLocalizationManager();

                if (loc != null && IsReadOnly)
                {
                    // The key is built from the enum name, for example
                    // "mission.messageReadOnly.InProgress".
                    return loc.GetLocalizedString("mission.messageReadOnly."+ State.ToString()); // #CheckStringOk
                }

                return null;
            }
        }

        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public string TooltipStateStr
        {
            get
            {
                var loc = GetLocalizationManager();
                return MissionsHelpers.GetInValidationTooltipStrIfNeeded(State, CurrentValidator_Id, loc);
            }
        }

        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public override bool IsReadOnly
        {
            get
            {
                // Exactly these five states are read-only, and every other state is editable. The
                // override ignores any value the base class holds.
                return State == MissionState.InProgress || State == MissionState.ValidationRefused
                    || State == MissionState.Started || State == MissionState.ValidationDelegated
                    || State == MissionState.ValidationImpossible;
            }
        }

        /// <summary>
        /// Call this before reading the localized strings and date texts when no ViewModel.Current
        /// exists; otherwise they have no language to work from.
        /// </summary>
        public void SetUserLocContext(LocContext locContext)
        {
            this.locContext = locContext;
        }

        /// <summary>
        /// Copies mission fields first, then owner fields. mission.Company_Id must have a value,
        /// because .Value throws InvalidOperationException on null. A null user leaves all owner
        /// fields as they were.
        /// </summary>
        public void SetMissionDetails(Mission mission, UserAndLogin user)
        {
            Name = mission.Name;
            Description = mission.Description;
            DateCreation = mission.DateCreation;
            Budget = mission.Budget;
            MissionType = mission.MissionType;
            State = mission.State;
            IdShort = mission.IdShort;
            AccountingPeriod = mission.AccountingPeriod;
            SubStatus = mission.SubStatus;
            CurrentValidator_Id = mission.CurrentValidator_Id;
            LastValidatorReminderDate = mission.LastValidatorReminderDate;
            Company_Id = mission.Company_Id.Value;
            HasIssues = mission.HasIssues;
            HasIssuesOnlyApproversCanSee = mission.HasIssuesOnlyApproversCanSee;
            RestitutionParent_Id = mission.RestitutionParent_Id;
            AttachedFilesCount = mission.AttachedFilesCount;

            if (user != null)
            {
                User_Id = user.Id;
                PayId = user.PayId;
                PayId2 = user.PayId2;
                PayId3 = user.PayId3;
                PayId4 = user.PayId4;
                PayId5 = user.PayId5;
                PayId6 = user.PayId6;
                UserCurrency = user.Currency;
                // The cast binds FirstName and LastName to the members declared on
                // UpdateSettingsInputWithoutConfiguration.
                UserFirstName = ((UpdateSettingsInputWithoutConfiguration)user).FirstName;
                UserLastName = ((UpdateSettingsInputWithoutConfiguration)user).LastName;
                UserMail = user.Mail;
                Manager_Id = user.Manager_Id;
                Reviewer_Id = user.Reviewer_Id;
                UserLocalCurrency = user.GetLocalCurrency();
            }
        }

        /// <summary>
        /// ViewModel.Current wins over the stored locContext, and a new manager is built from the
        /// locContext on each call.
        /// </summary>
        private LocalizationManager GetLocalizationManager()
        {
            if(ViewModel.Current != null)
            {
                return ViewModel.Current.Localization;
            }
            else if(locContext != null)
            {
                return LocalizationManager.GetLocalizationManager(locContext);
            }

            return null;
        }

        /// <summary>
        /// This is the signed-in user's currency, not the mission owner's UserCurrency, and it is
        /// null without a view model or user.
        /// </summary>
        [IgnoreDataMember]
        public string Currency => ViewModel.Current?.User?.Currency;
        
        /// <summary>
        /// Affiche alternativement date de début - date de fin ou juste la date du jour sans année si le départ et le retour sont dans la même journée 
        /// une forme intermédiaire si départ et retour dans la même année mais à une date différente : 22 mars jusqu'au 25 mars
        /// Un sous helper pour ViewModelHelpers.ToLocalizedShortDateString, la difference étant que la chaine a afficher est tradduite selon la culture de la vue
        /// </summary>
        [IgnoreDataMember]
        public string StartAndEndDateStr
        {
            get {
                // The year checks use DateTime.UtcNow, so near midnight on New Year's Eve local
                // time and UTC can disagree on the current year.
                var uiCulture = BaseLocalizedResourceManager.GetCultureInfo(locContext?.UserLanguage, null) ?? ViewModel.Current.User.GetCulture();
                if (StartDate.Date == EndDate.Date)
                {
                    // A one-day mission shows only day and month with "m" in the current year, and
                    // the short date with "d" in any other year.
                    return StartDate.ToLocalizedShortDateString(uiCulture, StartDate.Year == DateTime.UtcNow.Year ? "m" : "d");
                }

                // On a un formatage N1 N2, Module les deux dates N1 ou N2 par l'année courante si possible
                // Ca évite trop de date de début à fin sur la même ligne
                if(EndDate.Year != StartDate.Year && (StartDate.Year != DateTime.UtcNow.Year || EndDate.Year != DateTime.UtcNow.Year))
                // C'est moins lisible mais on a potentiellement 2 années différentes, non équivalentes à l'année courante, qu'on affiche...
                {
                    // Without a view model, the English labels "From: " and " to: " replace the
                    // localized ones.
                    return string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3}", ViewModel.Current != null ? ViewModel.Current.Localization.GetLocalizedString("date.text.from"):
                        "From: " // #CheckStringOk
                        , StartDate.ToLocalizedShortDateString(uiCulture, "d"),
                        ViewModel.Current != null ? ViewModel.Current.Localization.GetLocalizedString("date.text.to"):" to: "// #CheckStringOk
                        , EndDate.ToLocalizedShortDateString(uiCulture, "d"));
                }
                else
                {
                    // Both dates fall in the same year, so "m" drops the year, even when that year
                    // is not the current one.
                    return string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3}", ViewModel.Current != null ? ViewModel.Current.Localization.GetLocalizedString("date.text.from") : "From: ", // #CheckStringOk
                           StartDate.ToLocalizedShortDateString(uiCulture, "m"),
                        ViewModel.Current != null ? ViewModel.Current.Localization.GetLocalizedString("date.text.to"):" to: "/* #CheckStringOk */,  EndDate.ToLocalizedShortDateString(uiCulture, "m"));
                }
            }
        }

        public void SetValueToReimburseInLocalCurrency(decimal valueInLocalCurrency)
        {
            // Equal currency codes, including both null, copy ValueToReimburse and ignore the
            // argument. So ValueToReimburse and both currencies should be set before this call.
            if (UserCurrency == UserLocalCurrency)
            {
                ValueToReimburseInLocalCurrency = ValueToReimburse;
            }
            else
            {
                ValueToReimburseInLocalCurrency = valueInLocalCurrency;
            }
        }

        [Ignore]
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public string RemainingBalanceStrWithCurrency
        {
            // A null balance gives an empty string rather than null, so the JSON field is always
            // present.
            get { return RemainingBalance.HasValue ? RemainingBalance.Value.ToStringAmountWithCurrency(AdvanceCurrency) : string.Empty; }
        }

        [Ignore]
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public string RemainingBalanceInCurrencyStrWithCurrency
        {
            get { return RemainingBalanceInCurrency.HasValue ? RemainingBalanceInCurrency.Value.ToStringAmountWithCurrency(UserCurrency) : string.Empty; }
        }
    }
}
