/*
 * Wraps a base mission with figures that come from its invoice list, text for display, and
 * decisions about the approval workflow. Constructors copy the stored mission fields and set
 * InvoiceList. RecomputeAll then derives the invoice count, value sums, reimbursable sums, the
 * external-validator flag and the date range from that list. The static add and remove helpers
 * adjust the same totals one invoice at a time instead. Display members pick a culture from
 * locContext first and fall back to the user on the static ViewModel.Current, which most members
 * read as shared state. The workflow methods read State, MissionType and each invoice's Project to
 * choose receivers, next states and whether an update is allowed.
 */
using Bratera.Common.Taxes;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Foundations.Globalization;
using Bratera.Helpers;
using Bratera.Service;
using Bratera.Service.Common;
using Bratera.Service.Common.Model;
using Bratera.Service.Common.Model.Mileages;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model.CrossGuestControl;
using NoteDeFraisPortable.Model.DB;
using NoteDeFraisPortable.WebService;
using Newtonsoft.Json;
using SQLite.Net.Attributes;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public partial class ExtendedMission : Mission, IMissionOrder, NoteDeFraisPortable.Model.DB.IMissionWithSumOfInvoicesTransactions, IWithTags
    {
        /// <summary>
        /// Defaults to true, so a new instance counts as the user's own until a caller clears it.
        /// IsReadOnly and ReadOnlyReason both read this flag.
        /// </summary>
        [DataMember, NotPersisted]
        public bool IsOwner { get; set; } = true;

        /// <summary>
        /// Supplies the user's language when no view model is available. For culture lookups it is
        /// tried before the current user's culture. For localization managers it is tried only
        /// after the passed view model.
        /// </summary>
        [DataMember(Name ="L")]
        LocContext locContext;

        /// <summary>
        /// Backing field for CurrencySymbol. While it is null, the getter falls back to the current
        /// user's currency.
        /// </summary>
        [DataMember] string _currencySymbol;

        /// <summary>
        /// Sets IsAllowedToUse but not InvoiceList. An instance built here needs a list assigned
        /// before RecomputeAll or anything else that enumerates the invoices.
        /// </summary>
        [JsonConstructor]
        public ExtendedMission()
        {
            IsAllowedToUse = true;
        }

        public ExtendedMission(ExtendedMission mission)
        {
            this.MemberwiseUpdateUsing(mission);
        }

        /// <summary>
        /// Tags is assigned after the member copy, so the given list replaces whatever tags came
        /// from the source mission.
        /// </summary>
        public ExtendedMission(ExtendedMission mission, List<Tag> tags)
        {
            this.MemberwiseUpdateUsing(mission);
            Tags = tags;
        }

        /// <summary>
        /// Chains to the list constructor first. That sets InvoiceList and runs RecomputeAll before
        /// any field below is copied, so HasExternalProjectValidator already holds the computed
        /// value when the optional override is applied at the end.
        /// </summary>
        public ExtendedMission(Mission mission, LocContext locContext, string userCurrencySymbol, bool? overrideHasExternalProjectValidator = null, List<ExtendedInvoice> invoicesList = null, bool isUserAllowedToUse = true,
            MissionState? missionState = null, bool? hasInvoiceWithPendingTransactions = null):
            this(invoicesList, userCurrencySymbol)
        {

            Budget = mission.Budget;
            SyncVersion = mission.SyncVersion;
            CreationVersion = mission.CreationVersion;
            DateCreation = mission.DateCreation;
            Description = mission.Description;
            Id = mission.Id;
            Name = mission.Name;
            SyncState = mission.SyncState;
            MissionType = mission.MissionType;
            // A supplied missionState takes precedence over the stored state, for example to show
            // a state that is about to be saved.
            State = missionState??mission.State;
            SubStatus = mission.SubStatus;
            IdShort = mission.IdShort;
            AccountingPeriod = mission.AccountingPeriod;
            Comments = mission.Comments;
            CurrentValidator_Id = mission.CurrentValidator_Id;
            LastValidatorReminderDate = mission.LastValidatorReminderDate;
            Company_Id = mission.Company_Id;
            // Both conditions must hold. When there is no current view model or user, only the
            // isUserAllowedToUse argument decides.
            IsAllowedToUse = isUserAllowedToUse && (ViewModel.Current?.User is null || ViewModel.Current.User.GetIsAllowedToUse());
            // Stays null, not zero, when the list is null or empty or when no invoice has a
            // transaction sum.
            InvoicesTransactionsSumInCurrency = GetInvoicesTransctionsSumInCurrency(invoicesList);
            HasInvoicesWithPendingTransaction = hasInvoiceWithPendingTransactions;
            this.locContext = locContext;
            HasIssues = mission.HasIssues;
            HasIssuesOnlyApproversCanSee = mission.HasIssuesOnlyApproversCanSee;
            LastSubmitDate = mission.LastSubmitDate;
            LastApprovalDate = mission.LastApprovalDate;
            LastCloseDate = mission.LastCloseDate;
            LastRejectDate = mission.LastRejectDate;
            RestitutionParent_Id = mission.RestitutionParent_Id;
            CurrentValidatorFullName = mission.CurrentValidatorFullName;
            AttachedFilesCount = mission.AttachedFilesCount;

            // A mission order carries its details on a single invoice. The details string and
            // start date are copied only when the list has exactly one invoice and that invoice's
            // use type is MissionOrder. With zero or two or more invoices, both fields stay unset.
            if (mission.MissionType == MissionType.MissionOrder)
            {
                if (!invoicesList.IsNullOrEmpty() && invoicesList.Count == 1)
                {
                    var invoice = invoicesList.First();
                    InvoiceUseType? inUseType = invoice.UseType;
                    if (inUseType.HasValue && inUseType.Value == InvoiceUseType.MissionOrder)
                    {
                        this.MissionOrderDetails = invoice.CategoryExtraDataStr;
                        MissionOrderStartDate = invoice.DateInvoice;
                    }
                }
            }
            // Without an override, the value from the invoice-based RecomputeAll is kept.
            if(overrideHasExternalProjectValidator.HasValue)
                HasExternalProjectValidator = overrideHasExternalProjectValidator.Value;
            ExtraData = mission.ExtraData;
        }

        /// <summary>
        /// Changes the culture and language used by every date and amount string produced
        /// afterwards.
        /// </summary>
        public void SetLocContext(LocContext locContext)
        {
            this.locContext = locContext;
        }
        
        /// <summary>
        /// A null list becomes an empty one, so RecomputeAll can count and sum it: an empty list
        /// gives zero values and UtcNow for both dates.
        /// </summary>
        public ExtendedMission(List<ExtendedInvoice> invoiceList, string userCurrencySymbol)
        {
            InvoiceList = invoiceList ?? new List<ExtendedInvoice>();
            RecomputeAll();
            CurrencySymbol = userCurrencySymbol;
        }

        public string CurrencySymbol
        {
            // An explicitly set symbol wins. Otherwise the current user's currency is used, and
            // the result is null when there is no current user.
            get => _currencySymbol ?? ViewModel.Current?.User?.Currency;
            set => _currencySymbol = value;
        }

        public string MissionOrderEndDateStr
        {
            get
            {
                // When MissionOrderEndDate is null, its string form is empty, the parse fails and
                // result stays DateTime.MinValue, so that minimum date is what gets formatted.
                DateTime.TryParse(MissionOrderEndDate.ToString(), out DateTime result);
                return result.ToLocalizedShortDateString(BaseLocalizedResourceManager.GetCultureInfo(locContext?.UserLanguage) ?? ViewModel.Current.User.GetCulture());
            }
        }

        /// <summary>
        /// A count of exactly 1 selects the singular key. Zero and every count above 1 select the
        /// plural key. The count itself is passed as the format argument.
        /// </summary>
        public string GetInvoicesCountStr(IViewModel model)=>GetLocalizationManager(model).GetLocalizedString(InvoicesCount== 1 ? $"mission.form.invoices.singular" : $"mission.form.invoices.plural", InvoicesCount);
        /// <summary>
        /// Falls back to a manager built from locContext when ViewModel.Current is null.
        /// </summary>
        [IgnoreDataMember] public string InvoicesCountStr => GetInvoicesCountStr(ViewModel.Current);


        /// <summary>
        /// Kept equal to InvoiceList.Count by RecomputeAll and the add and remove helpers. It is
        /// serialized, so it is still available when the list itself is not.
        /// </summary>
        [DataMember] public int InvoicesCount { get; set; }


        /// <summary>
        /// Sum of the invoices' ValueInCurrency, with a null value counted as zero.
        /// </summary>
        [DataMember] public decimal Value { get; set; }
        [DataMember] public decimal ValueInLocalCurrency { get; set; }
        [DataMember, NotPersisted]
        public decimal? BookingsTotalValueInLocalCurrency { get; set; }

        [DataMember, NotPersisted]
        public int BookingsCount { get; set; }

        /// <summary>
        /// Sum of GetValueToReimburse over the reimbursable invoices only. Non-reimbursable
        /// invoices add nothing.
        /// </summary>
        [DataMember]
        public decimal ValueToReimburse { get; set; }
        /// <summary>
        /// True when at least one invoice has IsValueToReimburseUpdated set. It is refreshed by
        /// RecomputeAll but not by the single-invoice add and remove helpers.
        /// </summary>
        [DataMember]
        public bool IsValueToReimburseModified { get; set; }
        [DataMember] public decimal ValueToReimburseInLocalCurrency { get; set; }
        /// <summary>
        /// The earliest invoice date, where a mileage invoice contributes the start of its period
        /// instead of its own date.
        /// </summary>
        [DataMember] public DateTime StartDate { get; set; }
        [DataMember] public string StartDateForMileageExpenses { get; set; }
        /// <summary>
        /// The latest invoice date. Mileage periods are not considered here.
        /// </summary>
        [DataMember] public DateTime EndDate { get; set; }
        [DataMember] public DateTime AccountingDate { get; set; }

        [DataMember]
        public bool HasExternalProjectValidator { get; set; }

        /// <summary>
        /// Excluded from data-contract serialization, so a deserialized instance carries the stored
        /// totals and counts but no invoices until the list is assigned again.
        /// </summary>
        [IgnoreDataMember]
        public List<ExtendedInvoice> InvoiceList { get; internal set; }

        /// <summary>
        /// Set only inside the assembly, either by the constructors or through IsReadOnly logic
        /// that reads it. Callers outside cannot change it.
        /// </summary>
        [DataMember]
        public bool IsAllowedToUse { get; internal set; }

        [DataMember]
        public List<MissionValidator> Validators { get; set; }

        [DataMember]
        public bool CallerCanUpdateMissionState { get; set; }

        [DataMember]
        public decimal? InvoicesTransactionsSumInCurrency { get; set; }

        /// <summary>
        /// EmitDefaultValue is false, so a null value is left out of the serialized form rather
        /// than written as null.
        /// </summary>
        [DataMember(EmitDefaultValue = false, IsRequired = false), NotPersisted] 
        public bool? HasInvoicesWithPendingTransaction { get; set; }

        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public PaymentState? InvoiceTransactionsMinPaymentState { get; set; }

        /// <summary>
        /// Holds the issues dictionary as XAML-serialized text. Read and write it through
        /// GetIssuesStr and SetIssuesStr so both sides use the same serialization type.
        /// </summary>
        [DataMember]
        public string IssuesDicStr { get; set; }

        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public string MissionOrderName { get; set; }

        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public string MissionOrderDetails { get; set; }

        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public DateTime? MissionOrderStartDate { get; set; }

        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public DateTime? MissionOrderEndDate { get; set; }

        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public string MissionOrderDeparture { get; set; }

        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public string MissionOrderDestination { get; set; }

        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public int InvoiceAttachedFilesCount { get; set; }

        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public List<Tag> Tags { get; set; }

        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public List<InvoiceWithProblemsDetails> InvoicesWithProblems { get; set; }

        [DataMember(IsRequired = false)]
        public string CustomFieldsStr { get; set; }

        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public decimal? RemainingBalance { get; set; }

        /// <summary>
        /// A blank or whitespace string yields a new empty dictionary, so callers get no null for a
        /// mission without stored issues.
        /// </summary>
        public Dictionary<Guid, List<MissionIssue>> GetIssuesStr()
        {
            return string.IsNullOrWhiteSpace(IssuesDicStr) ? new Dictionary<Guid, List<MissionIssue>>() : SerializationHelpers.FromSerializedString<Dictionary<Guid, List<MissionIssue>>>(IssuesDicStr, SerializationType.Xaml);
        }
     
        public void SetIssuesStr(Dictionary<Guid, List<MissionIssue>> issuesDic)
        {
            IssuesDicStr = issuesDic.ToSerializedString(SerializationType.Xaml);
        }

        /// <summary>
        /// Only Draft and Refused missions may be submitted, so a refused report can be sent again.
        /// </summary>
        private bool StateAllowsSubmit()
        {
            return State == MissionState.Draft || State == MissionState.Refused;
        }

        /// <summary>
        /// Applies the same three checks, in the same order, as SubmitDisabledReason. Any change to
        /// one must be mirrored in the other, or the button state and the message will disagree.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public bool CanSubmit
        {
            get
            {
                if (!StateAllowsSubmit()) return false;
                if (InvoicesCount == 0) return false;
                if (!AreAllInvoicesValidated) return false;
                return true;
            }
        }

        /// <summary>
        /// Returns a localization key, not translated text, and null exactly when CanSubmit is
        /// true. For example, a Draft mission with no invoices fails the second check and yields
        /// the reasonMissionEmpty key.
        /// </summary>
        [JsonProperty(DefaultValueHandling=DefaultValueHandling.Ignore)]
        public string SubmitDisabledReason
        {
            get
            {
                if (!StateAllowsSubmit()) return "mission.submitDisabled.reasonMissionState";
                if (InvoicesCount == 0) return "mission.submitDisabled.reasonMissionEmpty";
                if (!AreAllInvoicesValidated) return "mission.submitDisabled.reasonInvoicesNotValidated";
                return null;
            }
        }

        /// <summary>
        /// Validated, InValidation, Exported and Refunded missions may be closed. Draft, Refused,
        /// InReview and every other state may not.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public bool CanClose
        {
            get
            {
                switch (State)
                {
                    case MissionState.Validated:
                    case MissionState.InValidation:
                    case MissionState.Exported:
                    case MissionState.Refunded:
                        return true;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Returns a single key for every non-closable state, and null when closing is allowed.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string CloseDisabledReason
        {
            get
            {
                if (!CanClose) return "mission.closeDisabled.reason";
                return null;
            }
        }

        /// <summary>
        /// A null list gives false. An empty list gives true because Any finds nothing, which is
        /// why CanSubmit also checks that InvoicesCount is not zero.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public bool AreAllInvoicesValidated
        {
            get
            {
                return InvoiceList != null && !InvoiceList.Any(m => m.State != InvoiceState.Validated);
            }
        }

        /// <summary>
        /// Formats ValueInLocalCurrency with the local currency chosen by
        /// ConcatValueWithLocalCurrency, not with CurrencySymbol.
        /// </summary>
        public string GetValueStrWithCurrency(IViewModel model)
        {
            return ConcatValueWithLocalCurrency(ValueInLocalCurrency, model);
        }
        /// <summary>
        /// The culture comes from locContext's language when it resolves. Otherwise it comes from
        /// the given model, or from ViewModel.Current when no model is passed. No currency symbol
        /// is appended here.
        /// </summary>
        public string GetValueStr(IViewModel model = null)
        {
            decimal value = Value;
            string format = ViewModel.GetCurrencyFormatPattern(CurrencySymbol, 0);
            var culture = BaseLocalizedResourceManager.GetCultureInfo(locContext?.UserLanguage) ?? (model ?? ViewModel.Current).User.GetCulture();
            return value.ToString(format, culture);
        }

        [JsonProperty(DefaultValueHandling=DefaultValueHandling.Ignore)]
        public string ValueStr
        {
            get
            {
                return GetValueStr();
            }
        }

        /// <summary>
        /// Appends CurrencySymbol after a single space to the formatted Value.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string ValueStrWithCurrency
        {
            get
            {
                return ValueStr + " " + CurrencySymbol;
            }
        }

        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string RemainingBalanceStrWithCurrency { get; set; }

        /// <summary>
        /// Updates the text only when a balance exists and a currency is given. Otherwise any
        /// previously set text is left unchanged.
        /// </summary>
        public void SetRemainingBalanceStrWithCurrency(string advanceCurrency)
        {
            if (RemainingBalance.HasValue && !string.IsNullOrWhiteSpace(advanceCurrency))
            {
                RemainingBalanceStrWithCurrency = RemainingBalance.Value.ToStringAmountWithCurrency(advanceCurrency);
            }
        }

        /// <summary>
        /// Uses the same rule as SetRemainingBalanceStrWithCurrency, applied to the balance in
        /// company currency.
        /// </summary>
        public void SetRemainingBalanceInCurrencyStrWithCurrency(string companyCurrency)
        {
            if (RemainingBalanceInCurrency.HasValue && !string.IsNullOrWhiteSpace(companyCurrency))
            {
                RemainingBalanceInCurrencyStrWithCurrency = RemainingBalanceInCurrency.Value.ToStringAmountWithCurrency(companyCurrency);
            }
        }

        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string RemainingBalanceInCurrencyStrWithCurrency { get; set; }

        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public decimal? RemainingBalanceInCurrency { get; set; }

        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string AdvanceCurrency { get; set; }

        /// <summary>
        /// Unlike GetValueStr, this method has no fallback to ViewModel.Current. When locContext's
        /// language does not resolve, the model must be non-null.
        /// </summary>
        public string GetValueToReimburseStr(IViewModel model)
        {
            decimal value = ValueToReimburse;
            string format = ViewModel.GetCurrencyFormatPattern(CurrencySymbol, 0);
            var culture = BaseLocalizedResourceManager.GetCultureInfo(locContext?.UserLanguage) ?? model.User.GetCulture();
            return value.ToString(format, culture);
        }

        /// <summary>
        /// Recomputes the sum from the invoices instead of reading ValueToReimburseInLocalCurrency.
        /// Each invoice's advance deduction is subtracted before conversion, so the result can be
        /// lower than the stored field. Null entries are skipped, but InvoiceList itself must be
        /// non-null.
        /// </summary>
        public string GetValueToReimburseInLocalCurrencyStr(IViewModel model)
        {
            decimal valueToReimburseWithDeductedValue = 0;
            InvoiceList.ForEach(i =>
            {
                if (i != null)
                {
                    var freeValueToReimburseInCurrencyConsideringDeductedValue = i.GetValueToReimburseInCurrencyWithDeductedValueSubstraction(i.DeductedValueFromAdvanceInCurrency, model.User?.Currency); /// compute avec la deduction
                    valueToReimburseWithDeductedValue += InvoicesHelpersExtenstions.ComputeValueToReimburseInLocalCurrency(freeValueToReimburseInCurrencyConsideringDeductedValue, i.ValueInCurrency, i.ValueInLocalCurrency, model.User?.Currency);
                }
            });

            return ConcatValueWithLocalCurrency(valueToReimburseWithDeductedValue, model);
        }

        /// <summary>
        /// When the user's currency matches the company's, that currency is shown. Otherwise the
        /// user's local currency is shown. The currency code is appended after a space to the
        /// culture-formatted value.
        /// </summary>
        public string ConcatValueWithLocalCurrency(decimal value, IViewModel model)
        {
            string localCurrency = model.HasSameCurrencyAsCompany() ? model.User.Currency : model.User.GetLocalCurrency();
            string format = ViewModel.GetCurrencyFormatPattern(localCurrency, 0);
            var culture = BaseLocalizedResourceManager.GetCultureInfo(locContext?.UserLanguage) ??  model.User.GetCulture();
            return value.ToString(format, culture) + " " + localCurrency;
        }

        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string ValueToReimburseStr
        {
            get
            {
                // Reads ViewModel.Current, which GetValueToReimburseStr needs whenever
                // locContext's language does not resolve to a culture.
                return GetValueToReimburseStr(ViewModel.Current);
            }
        }

        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string ValueToReimburseStrWithCurrency
        {
            get
            {
                return ValueToReimburseStr + " " + CurrencySymbol;
            }
        }

        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string StartDateStr
        {
            get
            {
                // The culture comes from locContext first and from the current user otherwise, so
                // with neither available this getter cannot produce a string.
                return StartDate.ToLocalizedShortDateString(BaseLocalizedResourceManager.GetCultureInfo(locContext?.UserLanguage) ?? ViewModel.Current.User.GetCulture());
            }
        }

        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string EndDateStr
        {
            get
            {
                return EndDate.ToLocalizedShortDateString(BaseLocalizedResourceManager.GetCultureInfo(locContext?.UserLanguage) ?? ViewModel.Current.User.GetCulture());
            }
        }

        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string StateStr => GetStateStrByLocalizationManager(GetLocalizationManager());

        /// <summary>
        /// Passes the current validator id so the helper can produce a different text for missions
        /// that are in validation.
        /// </summary>
        private string GetStateStrByLocalizationManager(LocalizationManager locManager)
        {
            return MissionsHelpers.GetInValidationStateStrIfNeeded(State, CurrentValidator_Id, locManager);
        }

        /// <summary>
        /// Builds a localization manager for the given language code, so the text does not depend
        /// on ViewModel.Current.
        /// </summary>
        public string GetStateStrByanguage(string language)
        {
            var locManager = LocalizationManager.GetLocalizationManager(new LocContext(language));
            return GetStateStrByLocalizationManager(locManager);
        }

        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public override bool IsReadOnly
        {
            get
            {
                // A mission is read-only when the base class says so, when the user does not own
                // it, or when use is not allowed. Any one of the three is enough.
                return base.IsReadOnly || !IsOwner || !IsAllowedToUse; // readOnly = readOnly || (!ownByUser || !isAllowedToUse)
            }
        }

        /// <summary>
        /// The checks run in priority order: lack of permission to use wins over ownership, owners
        /// get a state-specific text, and everyone else gets the non-owner text. It returns null
        /// when the mission is editable or when no localization manager can be found.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string ReadOnlyReason
        {
            get
            {
                var localizationManager = GetLocalizationManager();
                if (localizationManager != null && IsReadOnly)
                {
                    if (!IsAllowedToUse)
                        return localizationManager.GetLocalizedString($"mission.messageReadOnly.NotPaidBill");
                    if (IsOwner)
                        return GetReadonLyMessageForOwner(localizationManager);
                    return localizationManager.GetLocalizedString($"mission.messageReadOnly.NonOwner");
                }
                return null;
            }
        }

        /// <summary>
        /// An InValidation mission with a current validator gets a dedicated key. Every other state
        /// builds its key from the enum name, so a Closed mission looks up
        /// "mission.messageReadOnly.Closed".
        /// </summary>
        string GetReadonLyMessageForOwner(LocalizationManager locManager)
        {
            if (CurrentValidator_Id != null && State == MissionState.InValidation)
                return locManager.GetLocalizedString($"mission.messageReadOnly.InValidation");

            return locManager.GetLocalizedString($"mission.messageReadOnly." + State.ToString());

        }
        /// <summary>
        /// Written by the SetValidationOrRejectionMessage overloads. When they find no localization
        /// manager, the previous value is kept.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string ValidationOrRejectionMessage { get; private set; }

        [Ignore]
        public bool IsTagsIconVisible => !Tags.IsNullOrEmpty();


        /// <summary>
        /// The comment list is deserialized again on each call. It returns null when Comments is
        /// unset or the list is empty, and otherwise the last entry in stored order.
        /// </summary>
        public Comment TryGetLatestComment()
        {
            var comments = GetComments();
            if (comments == null || comments.Count == 0) return null;

            return comments.Last();
        }

        /// <summary>
        /// Always uses the rejected-with-delegated-user key, whatever the current State. The format
        /// arguments are, in order, the delegated user's name, the user's name, the event date in
        /// the chosen culture, and the event details.
        /// </summary>
        public void SetValidationOrRejectionMessage(string userFullName, string delegatedUserFullName, EventWithDetails latestEvent)
        {
            var locManager = GetLocalizationManager();

            ValidationOrRejectionMessage = locManager.GetLocalizedString("mission.rejectedWithMessageWithDelegatedUser", delegatedUserFullName, userFullName, latestEvent.EventDate.ToLocalizedShortDateString(BaseLocalizedResourceManager.GetCultureInfo(locContext?.UserLanguage) ?? ViewModel.Current.User.GetCulture()), latestEvent.Details);
        }

        /// <summary>
        /// Looks for the latest comment only for Refused, InValidation, Closed or Exported
        /// missions. The event must concern an invoice, and its type must equal the one
        /// GetEventTypeFromStateAndEventSource returns for a service source with the other
        /// arguments null.
        /// </summary>
        public Comment TryGetLatestValidationOrRejectionComment(Event wfElementEvent)
        {
            if ((State == MissionState.Refused
                || State == MissionState.InValidation
                || State == MissionState.Closed               
                || State == MissionState.Exported)
                && wfElementEvent.ElementType == ElementType.Invoice 
                && wfElementEvent.EventType == GetEventTypeFromStateAndEventSource(null, null, null, EventSource.Service))
            {
                var comment = TryGetLatestComment();
                if (comment != null
                    && Math.Abs((comment.Date - wfElementEvent.EventDate).TotalSeconds) < 5) // The comment can be in the list, but relate to a previous validation//rejection, so we check the date.
                    return comment;
            }
            return null;
        }

        /// <summary>
        /// InValidation, Refused and Closed produce a message. Every other state, including
        /// Exported, sets the message to null. Nothing changes when no localization manager is
        /// available.
        /// </summary>
        public void SetValidationOrRejectionMessage(Event latestEvent)
        {
            var locManager = GetLocalizationManager();
            var comment = TryGetLatestValidationOrRejectionComment(latestEvent);

            if (locManager != null)
            {
                switch (State)
                {
                    case MissionState.InValidation:
                        ValidationOrRejectionMessage = GetValidationOrRejectionMessage(locManager, comment, MissionState.InValidation);
                        break;
                    case MissionState.Refused:
                        ValidationOrRejectionMessage = GetValidationOrRejectionMessage(locManager, comment, MissionState.Refused);
                        break;
                    case MissionState.Closed:
                        ValidationOrRejectionMessage = GetValidationOrRejectionMessage(locManager, comment, MissionState.Closed);
                        break;
                    default:
                        ValidationOrRejectionMessage = null;
                        break;
                }
            }
             
        }

        /// <summary>
        /// Without a comment, the three plain keys cover InValidation, Refused and Closed. With a
        /// comment, a "WithMessage" key is chosen per state and filled with the author, the comment
        /// date and the reason.
        /// </summary>
        private string GetValidationOrRejectionMessage(LocalizationManager locManager, Comment validationOrRejectComment, MissionState state)
        {
            if (validationOrRejectComment == null)
                switch (state)
                {
                    case MissionState.InValidation:
                        return locManager.GetLocalizedString("mission.validated");
                    case MissionState.Refused:
                        return locManager.GetLocalizedString("mission.rejected");
                    case MissionState.Closed:
                        return locManager.GetLocalizedString("mission.closed");
                }

            string messageKey;
            switch (state)
            {
                case MissionState.InValidation:
                    messageKey = "mission.validatedWithMessage";
                    break;
                case MissionState.Closed:
                    messageKey = "mission.closedWithMessage";
                    break;
                case MissionState.Exported:
                    messageKey = "mission.validatedAndExportedWithMessage";
                    break;
                case MissionState.Refused:
                    messageKey = "mission.rejectedWithMessage";
                    break;
                default:
                    return null;
            }

            // Reached with a null comment only for Exported, the one state missing from the first
            // switch but present in the second. That case returns null.
            if (validationOrRejectComment == null) { return null; }

            // When the author's full name contains the author value's string form, there is no
            // readable name, so the localized support label is shown instead.
            var commentAuthor = validationOrRejectComment.Author.ToString();
            var commentAuthorName = validationOrRejectComment.AuthorFullName.Contains(commentAuthor)
                ? locManager.GetLocalizedString("global.brateraSupport")
                : validationOrRejectComment.AuthorFullName;
            
            // When the comment text equals a known localized value, its key is found and
            // translated into this manager's language. Otherwise the raw comment text is shown.
            var reasonKey = LocalizationManager.GetLocalizationKeyByValue(validationOrRejectComment.Content);
            var rejectReason = !string.IsNullOrWhiteSpace(reasonKey)
                ? locManager.GetLocalizedString(reasonKey)
                : validationOrRejectComment.Content;
            return locManager.GetLocalizedString(messageKey, commentAuthorName, validationOrRejectComment.Date.ToLocalizedShortDateString(BaseLocalizedResourceManager.GetCultureInfo(locContext?.UserLanguage) ?? ViewModel.Current.User.GetCulture()), rejectReason);
        }

        /// <summary>
        /// Returns null rather than an empty list when Comments is null. Callers such as
        /// TryGetLatestComment check for both.
        /// </summary>
        public List<Comment> GetComments()
        {
            if (Comments == null) return null;
            return Comments.FromSerializedString<List<Comment>>();
        }



        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string TooltipStateStr
        {
            get
            {
                var locManager = GetLocalizationManager();
                // Like StateStr, it passes the current validator id so the helper can vary the
                // tooltip for missions in validation.
                return MissionsHelpers.GetInValidationTooltipStrIfNeeded(State, CurrentValidator_Id, locManager);
            }
        }

        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public bool IsVisibleInMissionList
        {
            get
            {
                // Every mission type except Default appears in the mission list.
                return MissionType != MissionType.Default;
            }
        }

        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string TruncatedName
        {
            get
            {
                // Names longer than 16 characters keep their first 13 and gain "...", so the
                // result is 16 characters. A 20-character name becomes 13 characters plus the
                // dots, while a 16-character name is returned unchanged.
                if (Name == null) return null;
                if (Name.Length > 16)
                    return Name.Substring(0, 13) + "...";
                return Name;
            }
        }

        /// <summary>
        /// Updates the totals incrementally for one added invoice instead of running RecomputeAll.
        /// Keep it consistent with the recompute methods so both paths give the same figures. A
        /// null mission makes the call do nothing.
        /// </summary>
        public static void AddInvoiceToExtendedMission(ExtendedInvoice extendedInvoice, ExtendedMission extendedMission)
        {
            if (extendedMission != null)
            {
                if (extendedInvoice.GetDateInvoice() != null)
                {
                    // A mileage invoice contributes its period start, the same rule RecomputeDates
                    // uses for StartDate.
                    DateTime dateInvoice = extendedInvoice.GetCategoryExtraData<MileageExpenses>()?.StartPeriod ?? extendedInvoice.GetDateInvoice().Value;
                    // StartDate has no first-invoice case, unlike EndDate below: it moves only
                    // when the new date is earlier than the current value.
                    extendedMission.StartDate = DateTime.Compare(extendedMission.StartDate, dateInvoice) < 0
                        ? extendedMission.StartDate
                        : dateInvoice;

                    // The first invoice sets EndDate directly. Later invoices move it only
                    // forward.
                    if (extendedMission.InvoicesCount == 0)
                    {
                        extendedMission.EndDate = extendedInvoice.GetDateInvoice().Value;
                    }
                    else
                    {
                        extendedMission.EndDate = DateTime.Compare(extendedMission.EndDate,
                            extendedInvoice.GetDateInvoice().Value) <= 0
                            ? extendedInvoice.GetDateInvoice().Value
                            : extendedMission.EndDate;
                    }
                }
                // Null amounts count as zero, so an invoice without a value still increases
                // InvoicesCount but leaves the sums unchanged.
                extendedMission.Value += extendedInvoice.ValueInCurrency ?? 0;
                extendedMission.ValueInLocalCurrency += extendedInvoice.ValueInLocalCurrency ?? 0;
                // The local-currency part uses the current user's local currency, which may be
                // null when there is no current user.
                if (extendedInvoice.GetIsToReimburse())
                {
                    decimal invoiceValueToReimburse = extendedInvoice.GetValueToReimburse() ?? 0;
                    extendedMission.ValueToReimburse += invoiceValueToReimburse;
                    extendedMission.ValueToReimburseInLocalCurrency += InvoicesHelpersExtenstions.ComputeValueToReimburseInLocalCurrency(invoiceValueToReimburse, extendedInvoice.ValueInCurrency, extendedInvoice.ValueInLocalCurrency, ViewModel.Current?.User?.GetLocalCurrency());
                }
                // No duplicate check is made here, unlike the list overload, so adding the same
                // invoice twice counts it twice.
                extendedMission.InvoiceList.Add(extendedInvoice);
                extendedMission.InvoicesCount = extendedMission.InvoiceList.Count;

                // The flag can only be switched on here, never cleared. It is checked only when a
                // current user exists.
                if (ViewModel.Current is {User: {} user})
                    extendedMission.HasExternalProjectValidator = extendedMission.HasExternalProjectValidator || extendedInvoice.HasExternalProjectValidatorsOrReviewers(user.Id);
            }
        }

        /// <summary>
        /// Matches exportable elements to missions by Mission_Id. Only elements of the invoice use
        /// type are added as invoices, but every element in a matching group gets its Mission
        /// reference set. Returns immediately when either list is null or empty.
        /// </summary>
        public static void AddInvoicesToExtendedMission(List<ExportableElement> extendedInvoices, List<ExtendedMission> extendedMissions)
        {
            if (extendedInvoices.IsNullOrEmpty() || extendedMissions.IsNullOrEmpty()) return;

            // Builds one list per mission id, so each mission below is handled with a single
            // lookup.
            var invoicesByLinkMissionId = extendedInvoices.GroupBy(i => i.Mission_Id).ToDictionary(i => i.Key, i => i.ToList());

            foreach (var mission in extendedMissions)
            {
                if (invoicesByLinkMissionId.TryGetValue(mission.Id, out var exportableElements))
                {
                    AddInvoicesToExtendedMission(exportableElements?.Where(i => i.ExportableElementType == ExportableElementGroupeType.InvoiceUseType).Select(j => j.GetInvoice<ExtendedInvoiceWithUserDetails,ExportableElement>()).ToList(), mission);
                    UpdateInvoicesWithExtendedMission(exportableElements, mission);
                }
            }
        }

        /// <summary>
        /// Invoices already in the list, as decided by List.Contains, are skipped. RecomputeAll
        /// runs only when at least one invoice was really added, so the stored totals are left
        /// alone otherwise.
        /// </summary>
        public static void AddInvoicesToExtendedMission(List<ExtendedInvoiceWithUserDetails> extendedInvoices, ExtendedMission extendedMission)
        {
            // An empty list is also replaced, so the mission holds its own list before any
            // invoices are appended.
            if (extendedMission.InvoiceList.IsNullOrEmpty()) extendedMission.InvoiceList = new List<ExtendedInvoice>();

            var invoicesToAdd = extendedInvoices.Where(x => !extendedMission.InvoiceList.Contains(x)).ToList();
            if (!invoicesToAdd.IsNullOrEmpty())
            {
                extendedMission.InvoiceList.AddRange(invoicesToAdd);
                extendedMission.RecomputeAll();
            }
        }

        public static void UpdateInvoicesWithExtendedMission(List<ExportableElement> extendedInvoices, ExtendedMission extendedMission)
        {
            if (extendedInvoices == null || extendedMission == null) return;
            // Sets the back reference on every element. The mission object itself is not changed.
            extendedInvoices.ForEach(i => i.Mission = extendedMission);
        }

        /// <summary>
        /// Does nothing when the list is already null or empty. In that case the stored totals are
        /// not recomputed either.
        /// </summary>
        public void ResetInvoicesList()
        {
            if (!InvoiceList.IsNullOrEmpty())
            {
                InvoiceList = new List<ExtendedInvoice>();
                RecomputeAll();
            }
        }

        /// <summary>
        /// Reverses the additions made by AddInvoiceToExtendedMission. The totals are subtracted
        /// before the lookup by Id, so they change even when no invoice with that Id is in the
        /// list.
        /// </summary>
        public static void RemoveInvoiceFromExtendedMission(ExtendedInvoice extendedInvoice, ExtendedMission extendedMission)
        {
            if (extendedInvoice == null || extendedMission == null) return;

            extendedMission.Value -= extendedInvoice.ValueInCurrency ?? 0;
            extendedMission.ValueInLocalCurrency -= extendedInvoice.ValueInLocalCurrency ?? 0;
            if (extendedInvoice.GetIsToReimburse())
            {
                decimal invoiceValueToReimburse = extendedInvoice.GetValueToReimburse() ?? 0;
                extendedMission.ValueToReimburse -= invoiceValueToReimburse;
                extendedMission.ValueToReimburseInLocalCurrency -= InvoicesHelpersExtenstions.ComputeValueToReimburseInLocalCurrency(invoiceValueToReimburse, extendedInvoice.ValueInCurrency, extendedInvoice.ValueInLocalCurrency, ViewModel.Current?.User?.GetLocalCurrency());
            }
            
            // Removes only the first invoice whose Id matches, then stops.
            for (int i = 0; i < extendedMission.InvoiceList.Count; i++)
            {
                if (extendedMission.InvoiceList[i].Id == extendedInvoice.Id)
                {
                    extendedMission.InvoiceList.RemoveAt(i);
                    break;
                }
            }

            // Dates and validators are recomputed after the removal, because neither can be undone
            // by subtraction. IsValueToReimburseModified is not refreshed here.
            extendedMission.InvoicesCount = extendedMission.InvoiceList.Count;
            extendedMission.RecomputeDates();
            extendedMission.RecomputeValidators();
        }

        /// <summary>
        /// Derives every invoice-based figure from InvoiceList, which must not be null. The count
        /// is set first, and each step reads the list independently, so their order does not change
        /// the results.
        /// </summary>
        public void RecomputeAll()
        {
            InvoicesCount = InvoiceList.Count;
            RecompueValues();
            RecomputeReimbursables();
            RecomputeValidators();
            RecomputeDates();
            SetIsValueToReimburseModified();
        }

        /// <summary>
        /// Sums the two amount fields with nulls counted as zero. For example, invoices worth 10,
        /// null and 5.5 give a Value of 15.5. An empty list gives zero for both.
        /// </summary>
        void RecompueValues()
        {
            if (InvoiceList.Count == 0)
            {
                Value = decimal.Zero;
                ValueInLocalCurrency = decimal.Zero;
            }
            else
            {
                Value = InvoiceList.Sum(m => m.ValueInCurrency ?? 0);
                ValueInLocalCurrency = InvoiceList.Sum(m => m.ValueInLocalCurrency ?? 0);
            }
        }
        /// <summary>
        /// Only invoices marked for reimbursement are summed. The local-currency sum uses the
        /// current user's local currency, or each invoice's own LocalCurrency when there is no
        /// current user.
        /// </summary>
        void RecomputeReimbursables()
        {
            var filteredInvoice = InvoiceList.Where(invoice => invoice.GetIsToReimburse());
            if (!filteredInvoice.Any())
            {
                ValueToReimburse = decimal.Zero;
                ValueToReimburseInLocalCurrency = decimal.Zero;
            }
            else
            {
                ValueToReimburse = filteredInvoice.Sum(filtredInvoice => filtredInvoice.GetValueToReimburse() ?? 0);
                var currency = ViewModel.Current?.User?.GetLocalCurrency();

                ValueToReimburseInLocalCurrency = filteredInvoice.Sum(filtredInvoice =>
                     InvoicesHelpersExtenstions.ComputeValueToReimburseInLocalCurrency(filtredInvoice.GetValueToReimburse(), filtredInvoice.ValueInCurrency, filtredInvoice.ValueInLocalCurrency,
                                                                                                                        currency: currency ?? filtredInvoice.LocalCurrency));
            }
        }

        /// <summary>
        /// Set to true when at least one invoice's amount to reimburse was updated. An empty or
        /// null list gives false.
        /// </summary>
        void SetIsValueToReimburseModified()
        {
            if (!InvoiceList.IsNullOrEmpty())
            {
                var filteredInvoice = InvoiceList.Where(invoice => invoice.IsValueToReimburseUpdated);
                IsValueToReimburseModified = !filteredInvoice.IsNullOrEmpty();
            }
            else
            {
                IsValueToReimburseModified = false;
            }
        }

        /// <summary>
        /// The flag is computed only when a current user exists and the company uses projects. It
        /// becomes true when any invoice has a project validator or reviewer other than that user.
        /// </summary>
        public void RecomputeValidators()
        {
            if (ViewModel.Current?.User != null && ViewModel.Current.CompanySettings.HasProjects())
            {
                var currentUserId = ViewModel.Current.User.Id;
                HasExternalProjectValidator = InvoiceList.Any(invoice => invoice.HasExternalProjectValidatorsOrReviewers(currentUserId));
            }
            else
            {
                HasExternalProjectValidator = false;
            }
        }

        /// <summary>
        /// Invoices without a date are ignored. When no dated invoice remains, both dates become
        /// the current UTC time. A mileage start period earlier than every invoice date becomes
        /// StartDate, while EndDate always comes from invoice dates alone.
        /// </summary>
        public void RecomputeDates()
        {
            var invoiceList = InvoiceList.Where(m => m.GetDateInvoice() != null).ToList();
            if (!invoiceList.Any())
            {
                StartDate = DateTime.UtcNow;
                EndDate = DateTime.UtcNow;
            }
            else
            {
                StartDate = invoiceList.Min(m =>
                {
                    DateTime date = m.GetCategoryExtraData<MileageExpenses>()?.StartPeriod ?? m.GetDateInvoice().Value;
                    return date;
                });
                EndDate = invoiceList.Max(m => m.GetDateInvoice().Value);
            }
        }

        /// <summary>
        /// When the mission is already an ExtendedMission, that same instance is returned and
        /// invoicesList is ignored. Otherwise a new instance is built with no localization context
        /// or currency, and its totals are recomputed only when invoices were given.
        /// </summary>
        public static ExtendedMission GetExtendedMissionFromMission(Mission mission, List<ExtendedInvoice> invoicesList)
        {
            var castedMission = mission as ExtendedMission;
            if (castedMission == null)
            {
                castedMission = new ExtendedMission(mission, null, null, null);
                if (!invoicesList.IsNullOrEmpty())
                {
                    castedMission.InvoiceList = invoicesList;
                    castedMission.RecomputeAll();
                }
            }
            return castedMission;
        }

        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string Location
        {
            get
            {
                // Returns null with no invoice list, but an empty string when the list exists and
                // no invoice has a country.
                if (InvoiceList == null) return null;
                return ComputeLocation(InvoiceList.Select(i => i.MerchantCountry), InvoiceList.Select(i => i.MerchantCity), locContext == null ? null : locContext.UserLanguage);
            }
        }

        /// <summary>
        /// There are three layouts. The same day gives one date, using the month-day form in the
        /// current year and the short date otherwise. A range across years, not both in the current
        /// year, gives short dates. Every other range gives month-day forms. The "From"/"to" labels
        /// come from localization when a view model exists, otherwise from fixed English text.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string StartAndEndDateStr
        {
            get
            {
                var culture = BaseLocalizedResourceManager.GetCultureInfo(locContext?.UserLanguage) ?? ViewModel.Current.User.GetCulture();

                if (StartDate.Date == EndDate.Date)
                {
                    return StartDate.ToLocalizedShortDateString(culture, StartDate.Year == DateTime.UtcNow.Year ? "m" : "d");
                }

                if (EndDate.Year != StartDate.Year && (StartDate.Year != DateTime.UtcNow.Year || EndDate.Year != DateTime.UtcNow.Year))
                {
                    return
                        string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3}",
                            ViewModel.Current != null
                                ? ViewModel.Current.Localization.GetLocalizedString("date.text.from")
                                : "From: ",
                            StartDate.ToLocalizedShortDateString(culture, "d"),
                            ViewModel.Current != null
                                ? ViewModel.Current.Localization.GetLocalizedString("date.text.to")
                                : " to: ",
                            EndDate.ToLocalizedShortDateString(culture, "d"));
                }

                return
                    string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3}",
                        ViewModel.Current != null
                            ? ViewModel.Current.Localization.GetLocalizedString("date.text.from")
                            : "From: ",
                        StartDate.ToLocalizedShortDateString(culture, "m"),
                        ViewModel.Current != null
                            ? ViewModel.Current.Localization.GetLocalizedString("date.text.to")
                            : " to: ",
                        EndDate.ToLocalizedShortDateString(culture, "m"));
            }
        }

        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public object StateColor
        {
            get
            {
                return GetStateColor(true);
            }
        }

        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public StateStyle StateStyle
        {
            get
            {
                return GetStateStyle();
            }
        }

        /// <summary>
        /// Country and city values are de-duplicated after blanks are dropped. No country gives an
        /// empty string. One country gives its name, or "City, Country" when there is exactly one
        /// distinct city. Several countries give at most two names, followed by "..." when more
        /// than two distinct countries exist.
        /// </summary>
        public static string ComputeLocation(IEnumerable<string> countries, IEnumerable<string> cities, string languageCodeOverride)
        {
            var countriesList = countries.Where(s => !string.IsNullOrWhiteSpace(s)).Distinct().ToList();
            var citiesList = cities.Where(s => !string.IsNullOrWhiteSpace(s)).Distinct().ToList();
            var subItems = new List<string>();

            if (countriesList.Count == 0) return "";
            if (countriesList.Count == 1)
            {
                AddCountriesName(countriesList, languageCodeOverride, subItems);
                // The cities and countries sequences must line up by index. The city is taken at
                // the position of the country's first occurrence, and it must equal the single
                // distinct city.
                if (citiesList.Count == 1 && citiesList[0] == cities.ToList()[(countries.ToList().IndexOf(countriesList[0]))])
                {
                    subItems.Clear();
                    subItems.Add(cities.ToList()[(countries.ToList().IndexOf(countriesList[0]))]);
                    AddCountriesName(countriesList, languageCodeOverride, subItems);
                }
            }
            else
            {
                AddCountriesName(countriesList, languageCodeOverride, subItems);
                if (countriesList.Count > 2 && subItems.Count >= 2) subItems.Add("...");
            }

            return string.Join(", ", subItems.ToArray());
        }

        /// <summary>
        /// Stops adding once two names are present. Codes whose name cannot be resolved are
        /// skipped, so a later code can still fill an open slot.
        /// </summary>
        static void AddCountriesName(List<string> countries, string languageCodeOverride, List<string> subItems)
        {
            foreach (var c in countries)
            {
                var countryName = GetCountryName(c, languageCodeOverride);
                if (subItems.Count < 2 && !string.IsNullOrWhiteSpace(countryName))
                    subItems.Add(countryName);
            }
        }


        /// <summary>
        /// Without a view model, the name is looked up in the per-language country table with the
        /// code in upper case, and null is returned when anything is missing. With a view model,
        /// the lookup is case-insensitive, and an unknown code falls back to the name of the user's
        /// company country.
        /// </summary>
        static string GetCountryName(string countryCode, string languageCodeOverride)
        {
            if (ViewModel.Current == null)
            {
                if (languageCodeOverride != null && countryCode != null &&
                    CountriesManager.Current.TryGetValue(languageCodeOverride, out var countriesManager) &&
                    countriesManager != null &&
                    countriesManager.AllCountriesAsDic.TryGetValue(countryCode.ToUpperInvariant(), out var foundName))
                {
                    return foundName;
                }
                else
                {
                    return null;
                }
            }

            var c = ViewModel.Current.Countries.FirstOrDefault(x => x.Code.Equals(countryCode, StringComparison.OrdinalIgnoreCase));
            if (c != null) return c.Name;

            c = ViewModel.Current.Countries.FirstOrDefault(x => x.Code.Equals(ViewModel.Current.User.Company.CountryCode, StringComparison.OrdinalIgnoreCase));
            if (c != null) return c.Name;

            return null;
        }

        LocalizationManager GetLocalizationManager()
        {
            return GetLocalizationManager(ViewModel.Current);
        }

        /// <summary>
        /// The given view model's manager takes priority over locContext. This is the reverse of
        /// the culture lookups, which try locContext first. Returns null when neither is available.
        /// </summary>
        LocalizationManager GetLocalizationManager(IViewModel model)
        {
            if (model != null)
            {
                return model.Localization;
            }
            if (locContext != null)
            {
                return LocalizationManager.GetLocalizationManager(locContext);
            }

            return null;
        }

        public decimal GetTotalVAT()
        {
            return GetTotalVAT(InvoiceList);
        }
        /// <summary>
        /// Adds each invoice's VAT converted into CurrencySymbol. A null or empty list gives zero.
        /// </summary>
        public decimal GetTotalVAT<T>(List<T> invoices) where T : ExtendedInvoice, new()
        {
            decimal totalVat = 0;
            if (invoices != null && invoices.Count > 0)
            {
                foreach (var item in invoices)
                {
                    totalVat += item.GetVATValueInCurrency(CurrencySymbol);
                }
            }

            return totalVat;
        }
        public decimal GetAvgRateVAT()
        {
            return GetAvgRateVAT(Value, InvoiceList);
        }
        /// <summary>
        /// Gives VAT as a percentage of the amount before tax, rounded to one decimal. A value of
        /// 120 with 20 of VAT gives 100 × 20 / 100 = 20.0. A value at or below the VAT total,
        /// including zero, returns 0 so the division never runs on zero or a negative base.
        /// </summary>
        public decimal GetAvgRateVAT<T>(decimal value, List<T> invoices) where T : ExtendedInvoice, new()
        {
            var totalVat = GetTotalVAT(invoices);
            if (value <= totalVat)
                return 0;
            return Math.Round((100M * totalVat) / (value - totalVat), 1);
        }       

        /// <summary>
        /// The list must be non-null. An empty list gives zero and null amounts count as zero.
        /// </summary>
        public decimal GetTotalValue<T>(List<T> invoices) where T : ExtendedInvoice, new()
        {
            if (!invoices.Any()) return decimal.Zero;
            return invoices.Sum(invoice => invoice.ValueInCurrency ?? 0);
        }
        /// <summary>
        /// Sums the amounts to reimburse over reimbursable invoices only, with null amounts counted
        /// as zero. Zero is returned when no invoice is reimbursable.
        /// </summary>
        public decimal GetTotalValueToReimburse<T>(List<T> invoices) where T : ExtendedInvoice, new()
        {
            if (!invoices.Any(invoice => invoice.GetIsToReimburse())) return decimal.Zero;
            return invoices.Where(invoice => invoice.GetIsToReimburse()).Sum(invoice => invoice.GetValueToReimburse() ?? 0);
        }

        /// <summary>
        /// Orders invoices from the newest date to the oldest. Invoices without a date compare as
        /// lowest and come last. Cloning is requested through the flag.
        /// </summary>
        public List<ExtendedInvoice> GetSortedInvoiceList(bool clone = false) => ViewModel.DoCloneIfNeeded(InvoiceList.OrderByDescending(i => i.GetDateInvoice()), clone).ToList();

        /// <summary>
        /// The user must be a self-manager. The company workflow must be approve/reject or the user
        /// a self-reviewer. No invoice may have an external project validator.
        /// </summary>
        public bool UserCanAutoValidate(IViewModel model, Bratera.Service.Common.LoginResult user) => user.IsSelfManager && (model.CompanySettings.GetWorkflowType() == WorkflowTypeEnum.ApproveReject || user.GetIsSelfReviewer()) && !HasExternalProjectValidator;

        /// <summary>
        /// The mission must be closable and the user a self-manager. The user must have no separate
        /// accountant, and the caller must allow managers to export to the accountant.
        /// </summary>
        public bool UserCanAutoClose(Bratera.Service.Common.LoginResult user, bool canManagerExportToAccountant) => CanClose && (user.Accountant_Id == null || user.Accountant_Id == user.Id) && user.IsSelfManager && canManagerExportToAccountant;

        decimal? GetInvoicesTransctionsSumInCurrency(List<ExtendedInvoice> listInvoices)
        {
            if (listInvoices.IsNullOrEmpty()) return null;
            var listInvoiceWithTransaction = listInvoices.Where(i => i.TransactionsSumInCurrency != null);
            if (listInvoiceWithTransaction.IsNullOrEmpty()) return null;
            return listInvoiceWithTransaction.Sum(i => i.TransactionsSumInCurrency.Value);
        }

        public bool HasBrokenRule(List<ExtendedInvoice> listInvoices)
        {
            return listInvoices != null && listInvoices.Any(i => !i.BrokenRules.IsNullOrEmpty());
        }

        public bool HasException(List<ExtendedInvoice> listInvoices)
        {
            return listInvoices != null && listInvoices.Any(i => i.HasException());
        }

        public bool HasFraud(List<ExtendedInvoice> listInvoices)
        {
            // Flags a mission when any invoice's value is above the value read by OCR. Invoices
            // without an OCR value are ignored.
            return listInvoices != null && listInvoices.Any(i => i.OcrValue != null && i.Value > i.OcrValue);
        }

        public bool HasModifiedExchangeRate(List<ExtendedInvoice> listInvoices)
        {
            // Counts as modified only when the applied rate exceeds the default rate by more than
            // 0.0006. A default of 1.1000 with an applied rate of 1.1007 is flagged, while 1.1005
            // is not.
            return listInvoices != null && listInvoices.Any(i => i.GetChangeRate() != null && i.DefaultRate + 0.0006M < i.GetChangeRate());
        }

        public bool HasDuplicatedInvoices(List<ExtendedInvoice> listInvoices)
        {
            return listInvoices != null && listInvoices.Any(i => !i.Duplicates.IsNullOrEmpty());
        }

        public bool HasCrossGuestDuplicates(List<ExtendedInvoice> listInvoices)
        {
            return listInvoices != null && listInvoices.Any(i => !i.CrossGuestDuplicates.IsNullOrEmpty());
        }

        public bool HasMismatchIssueWithinInvoices(List<ExtendedInvoice> listInvoices)
        {
            // Only invoices with a photo are checked for OCR mismatches.
            return listInvoices != null && listInvoices.Any(i => i.HasPhoto && i.CastToInvoice().HaveMismatchedOcrValues());
        }

        public bool HasImageFeaturesIssueWithinInvoices(List<ExtendedInvoice> listInvoices, string imageFeaturesIssue)
        {
            // PDF files and invoices without a photo are skipped. The named image feature must be
            // present and parse as boolean true. Values such as "yes" or an empty string do not
            // count.
            return listInvoices != null && listInvoices.Any(i => !"pdf".Equals(i.FileType, StringComparison.OrdinalIgnoreCase) && i.HasPhoto &&
                                                                 i.GetImageFeatures().TryGetValue(imageFeaturesIssue, out var issueStr) && !string.IsNullOrEmpty(issueStr) && bool.TryParse(issueStr, out bool imageHasIssue) && imageHasIssue);
        }

        public bool HasMileageDistanceModified(List<ExtendedInvoice> listInvoices, DistanceUnitEnum userMileageDistanceUnit)
        {
            return listInvoices != null && listInvoices.Any(invoice =>
            {
                if (invoice.IsMileage)
                {
                    var mileageExpenses = invoice.GetMileageExpenses();
                    // The distance compared depends on the user's unit: miles for Mile users, the
                    // plain distance otherwise.
                    decimal? userMileageDistance = userMileageDistanceUnit == DistanceUnitEnum.Mile ? mileageExpenses.MilesDistance : mileageExpenses.Distance;
                    // A zero computed distance means there is nothing to compare, so that invoice
                    // is not flagged.
                    if (mileageExpenses.AutoComputedDistance == 0) return false;
                    // The computed distance is multiplied by the number of trips. With 10 per trip
                    // and 2 trips the limit is 20, so an entered 25 is flagged. A null on either
                    // side makes the comparison false.
                    decimal? autoComputedDistanceWithOccurence = mileageExpenses.AutoComputedDistance * mileageExpenses.Occurence;
                    return userMileageDistance > autoComputedDistanceWithOccurence;
                }

                return false;
            });
        }

        public bool HasDifferentStepsFromODM(List<ExtendedInvoice> listInvoices) =>
            listInvoices != null && listInvoices.Any(invoice =>
            {
                if (invoice.IsMileage)
                {
                    var mileageExpenses = invoice.GetMileageExpenses();
                    return mileageExpenses.IsMileageTripDifferentFromMissionOrderTrip();
                }

                return false;
            });

        public bool HasBrokenRulesInvoices(ExtendedInvoice invoice, List<RuleType> ruleTypesUsedToSplitMission)
        {
            // A broken rule counts only if its type is in the given list and CanTriggerWorkflow is
            // true. For a ceiling rule that can also trigger with exceptions, it counts only when
            // the invoice has an exception. Rules whose CanTriggerWorkflow is null or false never
            // count.
            return !invoice.BrokenRules.IsNullOrEmpty() && !new List<BrokenRule>(invoice.BrokenRules).Where(rule => ruleTypesUsedToSplitMission.Contains(rule.RuleType) ? (rule.CanTriggerWorkflow.HasValue ? (rule.CanTriggerWorkflow.Value ? rule.CanTriggerWorkflowWithExceptions.HasValue && rule.CanTriggerWorkflowWithExceptions.Value && rule.RuleType == RuleType.ReimbursableByCeiling ? HasException(new List<ExtendedInvoice>(){invoice}) : true : false) : false) : false).IsNullOrEmpty();
        }

        /// <summary>
        /// The list must be non-null. It checks whether any invoice's VAT taxable amounts have
        /// issues.
        /// </summary>
        public bool HasNullTaxableAmountInvoices(List<ExtendedInvoice> listInvoices) => listInvoices.Any(i => i.GetVAT().InvoiceTaxableAmountsHaveIssues());

        /// <summary>
        /// Picks who receives the mission, trying the cases in priority order. Exported missions go
        /// to the owner's accountant when one is given. Validated or recalled missions go to
        /// project validators. InReview missions go to project reviewers, then to the owner's
        /// reviewer. Validated or recalled missions go to the owner's manager when items lack a
        /// project validator. InValidation missions go to the current validator. Otherwise the
        /// owner gets it back.
        /// </summary>
        public List<Guid> GetReceiverIds(UserAndLogin owner, out InternalUserFunction receiverUserFunction, bool hasWorkflowWithReviewer, Guid? ownerAccountant = null, OperationType? operation = null)
        {
            if (State == MissionState.Exported && ownerAccountant.HasValue)
            {
                receiverUserFunction = InternalUserFunction.Accountant;
                return new List<Guid>() { ownerAccountant.Value };
            }

            var projectValidators = GetProjectValidatorsId(owner, false, out var hasItemsWithoutProjectValidator);
            var projectReviewers = GetProjectReviewersIds(owner, false, out var hasItemsWithoutProjectReviewer, hasWorkflowWithReviewer);
            var isRecallOperation = operation is OperationType.Recall;
            if ((State == MissionState.Validated || isRecallOperation) && projectValidators.Count > 0)
            {
                receiverUserFunction = InternalUserFunction.Validator;
                // The owner's manager joins the project validators in two cases. Either some
                // invoices have no project validator and the manager is not already listed. Or the
                // owner's reviewer is itself a project validator and is a project reviewer too, or
                // there are no project reviewers.
                if (owner.HasManager() && ((hasItemsWithoutProjectValidator && !projectValidators.Contains(owner.Manager_Id.Value)) || (owner.Reviewer_Id.HasValue && projectValidators.Contains(owner.Reviewer_Id.Value) && (projectReviewers.IsNullOrEmpty() || projectReviewers.Contains(owner.Reviewer_Id.Value)))))
                {
                    projectValidators.Add(owner.Manager_Id.Value);
                }

                return projectValidators.ToList();
            }

            if (State == MissionState.InReview && projectReviewers.Count > 0)
            {
                receiverUserFunction = InternalUserFunction.ProjectReviewer;
                // When some invoices lack a distinct project reviewer, the owner's own reviewer is
                // added so those items are reviewed as well.
                if (owner.HasReviewer() && hasItemsWithoutProjectReviewer && !projectReviewers.Contains(owner.Reviewer_Id.Value))
                {
                    projectReviewers.Add(owner.Reviewer_Id.Value);
                }

                return projectReviewers.ToList();
            }

            if (State == MissionState.InReview && owner.HasReviewer())
            {
                receiverUserFunction = InternalUserFunction.Reviewer;
                return new List<Guid>() { owner.Reviewer_Id.Value };
            }

            if ((State == MissionState.Validated || isRecallOperation) && owner.HasManager() && hasItemsWithoutProjectValidator)
            {
                receiverUserFunction = InternalUserFunction.Manager;
                return new List<Guid>() { owner.Manager_Id.Value };
            }

            if (State == MissionState.InValidation && CurrentValidator_Id.HasValue)
            {
                receiverUserFunction = InternalUserFunction.Manager;
                return new List<Guid>() { CurrentValidator_Id.Value };
            }

            receiverUserFunction = InternalUserFunction.Employee;
            return new List<Guid>() { owner.Id };
        }

        /// <summary>
        /// Returns no reviewers when the workflow has no review step or the owner is unknown. A
        /// project reviewer equal to the project validator counts as no reviewer. The owner is
        /// removed unless requested.
        /// </summary>
        public HashSet<Guid> GetProjectReviewersIds(UserAndLogin owner, bool shouldGetOwnerAsReviewer, out bool hasItemsWithoutProjectReviewer, bool hasWorkflowWithReviewer)
        {
            if (!hasWorkflowWithReviewer || owner == null)
            {
                hasItemsWithoutProjectReviewer = false;
                return new HashSet<Guid>();
            }

            hasItemsWithoutProjectReviewer = InvoiceList.Any(i => i.Project is null || !i.Project.Reviewer_Id.HasValue || (i.Project.Reviewer_Id == i.Project.Validator_Id));
            var projectReviewers = InvoiceList.Where(i => i.Project != null && i.Project.Reviewer_Id.HasValue && (i.Project.Reviewer_Id != i.Project.Validator_Id)).Select(i => i.Project.Reviewer_Id.Value).Distinct().ToList();
            if (!shouldGetOwnerAsReviewer) projectReviewers.RemoveAll(id => id == owner.Id);

            return new HashSet<Guid>(projectReviewers);
        }

        /// <summary>
        /// Collects distinct project validators across invoices. Invoices without a project, or
        /// with a project lacking a validator, set the out flag. When the mission is Validated and
        /// the owner validates one of its projects, the owner's manager is added in the owner's
        /// place.
        /// </summary>
        public HashSet<Guid> GetProjectValidatorsId(UserAndLogin owner, bool shouldGetOwnerAsValidator, out bool hasItemsWithoutProjectValidator)
        {
            if (owner == null)
            {
                hasItemsWithoutProjectValidator = false;
                return new HashSet<Guid>();
            }

            hasItemsWithoutProjectValidator = InvoiceList.Any(i => i.Project is null || (i.Project != null && !i.Project.Validator_Id.HasValue));
            var projectValidators = InvoiceList.Where(i => i.Project != null && i.Project.Validator_Id.HasValue).GroupBy(i => i.Project.Validator_Id).Select(group => group.Key.Value).ToList();
            if (!shouldGetOwnerAsValidator) projectValidators.Remove(owner.Id);
            var shouldGetOwnerManager = InvoiceList.Any(i => i.Project != null && i.Project.Validator_Id == owner.Id);
            if (State == MissionState.Validated && owner.HasManager() && shouldGetOwnerManager) projectValidators.Add(owner.Manager_Id.Value);
            return new HashSet<Guid>(projectValidators);
        }

        /// <summary>
        /// Treats a missing function as Employee. An Employee caller is promoted to Administrator,
        /// Manager or Accountant, in that order, when acting on someone else's mission or on one
        /// past Draft or Refused. Recalling a Validated mission is the exception. The owner
        /// validating their own draft as Employee has the operation rewritten to Submit.
        /// </summary>
        public void FixUserFunctionAndOperation(UserAndLogin caller, IUserAndLogin owner, IUpdateWfElementStateInput updateInput, ref UserFunction? userFunction, bool isManagerReviewerOrValidator)
        {
            if (caller == null || owner == null) return;
            if (!userFunction.HasValue) userFunction = UserFunction.Employee;
            bool ownedByAnotherUser = caller.Id != owner.Id;
            bool mustBeFixedToManager = (State != MissionState.Draft) && (State != MissionState.Refused);
            bool isNotRecallStateValidated = (State != MissionState.Validated) || (updateInput.Operation != OperationType.Recall);
            if (userFunction == UserFunction.Employee && (ownedByAnotherUser || (mustBeFixedToManager && isNotRecallStateValidated)))
            {
                if (caller.IsAdmin())
                    userFunction = UserFunction.Administrator;
                else if (isManagerReviewerOrValidator)
                    userFunction = UserFunction.Manager;
                else if (caller.IsAccountant())
                    userFunction = UserFunction.Accountant;
            }

            if (owner.Id == caller.Id && State == MissionState.Draft && userFunction == UserFunction.Employee && (updateInput.Operation == OperationType.Validate || updateInput.Operation == OperationType.ValidateAndExport))
                updateInput.Operation = OperationType.Submit;
        }

        /// <summary>
        /// Cancelling a mission order is allowed only when its list holds exactly one invoice and
        /// that invoice's use type is MissionOrder.
        /// </summary>
        public bool IsValidMissionOrderUpdate(OperationType operationType) => operationType == OperationType.Cancel && !InvoiceList.IsNullOrEmpty() && InvoiceList.Count == 1 && InvoiceList[0].UseType is InvoiceUseType.MissionOrder;

        /// <summary>
        /// Valid when it is a mission-order cancel, or when every invoice is validated, which
        /// includes an empty list. It is also valid when vehicle workflow is on and a Ready invoice
        /// uses a fixed vehicle that is not yet approved. Otherwise the error tuple is filled and
        /// false is returned.
        /// </summary>
        public bool IsValidWfElement(OperationType operationType, out Tuple<ResultCodeEnum, string> errorTuple, bool hasWorkflowByVehicles)
        {
            errorTuple = null;
            if (IsValidMissionOrderUpdate(operationType))
            {
                return true;
            }
            if (InvoiceList.All(i => i.State == InvoiceState.Validated))
            {
                return true;
            }
            if (hasWorkflowByVehicles && InvoiceList.Any(i => i.Vehicle != null && i.Vehicle.State != VehicleState.Approved && i.Vehicle.InternalVehicleType == InternalVehicleType.Fixed && i.State == InvoiceState.Ready))
            {
                return true;
            }

            errorTuple = new Tuple<ResultCodeEnum, string>(ResultCodeEnum.MissionUpdateStatus_InvalidInvoicesState, "missionUpdateStatus.invalidInvoicesState");
            return false;
        }

        /// <summary>
        /// Returns null when the update is allowed, and a NotAllowed or bank-account response
        /// otherwise. Admin refusal messages fall back to the raw key when no localization manager
        /// exists.
        /// </summary>
        public BaseResponse IsAllowedToUpdateStatus(IUpdateWfElementStateInput updateInput, Dictionary<string, string> configurationSettings, UserAndCompany owner, UserFunction? userFunction, IUserAndLogin caller, bool userHasBankAccount = false)
        {
            var locManager = GetLocalizationManager();
            if (!SettingsHelpers.CanAdminUpdateHisOwnRequests(updateInput.Operation, configurationSettings, owner.Id, userFunction, caller.Id)) // if conf is set, we check if he is trying to update his own mission from admin interface
            {
                if(MissionType == MissionType.Advance)
                {
                    return new BaseResponse(ResultCodeEnum.NotAllowed, locManager?.GetLocalizedString("advanceUpdateStatus.admin.notAllowed") ?? "advanceUpdateStatus.admin.notAllowed");

                }
                if (MissionType == MissionType.MissionOrder)
                {
                    return new BaseResponse(ResultCodeEnum.NotAllowed, locManager?.GetLocalizedString("missionOrderUpdateStatus.admin.notAllowed") ?? "missionOrderUpdateStatus.admin.notAllowed");
                }
                return new BaseResponse(ResultCodeEnum.NotAllowed, locManager?.GetLocalizedString("missionUpdateStatus.admin.notAllowed") ?? "missionUpdateStatus.admin.notAllowed");
            }

            UserFunction? billableFlagMandatoryFor = configurationSettings.BillableFlagMandatoryFor();

            var bankAccountConfig = configurationSettings.GetBankAccountConfig(); 
            // Any supplied user function is treated here as acting from the admin side. Only a
            // missing function, or Employee, makes a missing bank account block the update.
            var  isUserAdmin = userFunction.HasValue;

            // The bank account check applies to submits, and to validations where a self-managing
            // or self-reviewing owner validates their own mission.
            if (IsBankAccountMandatory(bankAccountConfig) && (updateInput.Operation == OperationType.Submit || (updateInput.Operation == OperationType.Validate && (owner.IsSelfManager() || owner.IsSelfReviewer()) && owner.Id == caller.Id)))
            {
                if (!userHasBankAccount && (!isUserAdmin || userFunction == UserFunction.Employee))
                {
                    return new BaseResponse(ResultCodeEnum.MissionUpdateStatus_InvalidBankAccount,
                        locManager.GetLocalizedString("missionUpdateStatus.invalidBankAccount"));
                }
            }

            // Blocks validation of a user-created mission when the configured function must set
            // the billable flag and some invoice still has no billable value.
            if (configurationSettings.HasBillable() && billableFlagMandatoryFor.HasValue && billableFlagMandatoryFor == userFunction
                && (!owner.IsReviewer(caller.Id) || IsMissionValidator(caller.Id) || owner.IsOwnerManager(caller.Id)) // if validator is the reviewer or is the project validator, we need to buble the progress bar to the manager and so there is no need to check the simplifiedExpenseItem.Billable
                && (updateInput.Operation == OperationType.Validate || updateInput.Operation == OperationType.ValidateAndExport)
                && InvoiceList.Any(i => !i.IsBillable.HasValue)
                && MissionType == MissionType.UserCreated
                )
            {
                return new BaseResponse(ResultCodeEnum.NotAllowed, locManager.GetLocalizedString("missionUpdateStatus.invalidInvoicesBillableFlag"));
            }

            return null;
        }

        /// <summary>
        /// Only Default and Advance missions can require a bank account. The combined configuration
        /// value applies to both types.
        /// </summary>
        private bool IsBankAccountMandatory(BankAccountConfig bankAccountConfig)
        {
            if (MissionType != MissionType.Default && MissionType != MissionType.Advance)
            {
                return false;
            }

            return (MissionType == MissionType.Default && bankAccountConfig == BankAccountConfig.EmployeeMustHaveBankAccountForMission) ||
                   (MissionType == MissionType.Advance && bankAccountConfig == BankAccountConfig.EmployeeMustHaveBankAccountForAdvance) ||
                   (bankAccountConfig == BankAccountConfig.EmployeeMustHaveBankAccountForAdvanceAndMissions);
        }

        /// <summary>
        /// True when the caller is the project validator on at least one invoice. A null list gives
        /// false.
        /// </summary>
        public bool IsMissionValidator(Guid callerId) => InvoiceList != null && InvoiceList.Any(i => i.Project != null && i.Project.Validator_Id == callerId);

        /// <summary>
        /// The owner is notified only when a manager or reviewer exists for the state the mission
        /// has reached.
        /// </summary>
        public bool ShouldNotify(UserAndLogin owner) => (State == MissionState.Validated && owner.HasManager()) || (State == MissionState.InReview && owner.HasReviewer());

        /// <summary>
        /// Needs exactly two entries in the chain, or returns null. Draft and Refused start at slot
        /// 0, InReview at slot 1, and other states at 2. Empty slots are skipped. Draft with slots
        /// [empty, V] gives Validated with V. Two empty slots give InValidation with an empty
        /// validator id.
        /// </summary>
        public MissionState? GetNextStateAndValidator(WorkflowChain workflowChain, out Guid validatorId, bool isSubmit = false)
        {
            validatorId = Guid.Empty;
            var validators = workflowChain.PartOneValidators;
            if (validators.Count != 2) return null;

            var validatorIndex = 0;
            if (State == MissionState.Draft || State == MissionState.Refused) validatorIndex = 0;
            else if (State == MissionState.InReview) validatorIndex = 1;
            else validatorIndex = 2;

            while (validatorIndex < 2 && validators[validatorIndex] == null) validatorIndex++;

            if (validatorIndex < 2) validatorId = validators[validatorIndex].Value;
            var validationStates = new[] { MissionState.InReview, MissionState.Validated, MissionState.InValidation };
            return validationStates[validatorIndex];
        }

        /// <summary>
        /// With no owner, the mission stays Draft. A submit goes to review unless the owner reviews
        /// themselves and no project names another reviewer. It then goes to validation unless the
        /// owner is self-managing and no project names another validator. Only then does it reach
        /// InValidation.
        /// </summary>
        public MissionState GetNextStateAfterSubmit(UserAndLogin owner)
        {
            if (owner == null) return MissionState.Draft;

            if (!owner.IsSelfReviewer()) return MissionState.InReview;

            if (!InvoiceList.IsNullOrEmpty())
            {
                foreach (var invoice in InvoiceList)
                {
                    if (invoice.Project != null && invoice.Project.Reviewer_Id.HasValue && invoice.Project.Reviewer_Id != owner.Id)
                        return MissionState.InReview;
                }
            }

            if (!owner.IsSelfManager()) return MissionState.Validated;

            if (!InvoiceList.IsNullOrEmpty())
            {
                foreach (var invoice in InvoiceList)
                {
                    if (invoice.Project != null && invoice.Project.Validator_Id.HasValue && invoice.Project.Validator_Id != owner.Id)
                        return MissionState.Validated;
                }
            }

            return MissionState.InValidation;
        }

        /// <summary>
        /// Gathers every project validator and reviewer other than the caller, de-duplicated. The
        /// caller must not be null when there are invoices.
        /// </summary>
        public List<Guid> GetExternalValidators(UserAndLogin caller)
        {
            var externalIdsValidators = new List<Guid>();
            if(!InvoiceList.IsNullOrEmpty())
            {
                foreach(var invoice in InvoiceList)
                {
                    if(invoice.Project != null && invoice.Project.Validator_Id.HasValue && invoice.Project.Validator_Id != caller.Id)
                    {
                        externalIdsValidators.Add(invoice.Project.Validator_Id.Value);
                    }
                    if (invoice.Project != null && invoice.Project.Reviewer_Id.HasValue && invoice.Project.Reviewer_Id != caller.Id)
                    {
                        externalIdsValidators.Add(invoice.Project.Reviewer_Id.Value);
                    }
                }
            }

            return externalIdsValidators.Distinct().ToList();
        }

        /// <summary>
        /// Only Exported counts as final. Closed and Refunded do not.
        /// </summary>
        public bool IsFinalState()
        {
            return State == MissionState.Exported;
        }

        public bool ShouldSetValidationOrRejectionMessage()
        {
            // Covers the states for which a validation, rejection or closing comment may be shown.
            // Exported is included even though SetValidationOrRejectionMessage clears the message
            // for it.
            return (State == MissionState.Refused || State == MissionState.InValidation || State == MissionState.Exported || State == MissionState.Closed);
        }

        public bool CorrectWfElementType()
        {
            // Default, Advance and MissionOrder types can pass through this workflow. UserCreated
            // and any other type cannot.
            return MissionType == MissionType.Default || MissionType == MissionType.Advance || MissionType == MissionType.MissionOrder;
        }

        public bool ShouldSendPushNotificationOnSubmit()
        {
            return MissionType != MissionType.Advance;
        }

        public string GetIdStr()
        {
            // The two returned names differ in letter case as well as in wording.
            return MissionType == MissionType.MissionOrder ? "MissionOrderId" : "missionId";
        }

        public bool CanSubmitReport(FieldStateEnum attachedFileState, OperationType operationType)
        {
            // Blocks only the submission of a Default mission when attached files are mandatory
            // and none are attached. Every other combination is allowed.
            if (operationType == OperationType.Submit && MissionType == MissionType.Default && attachedFileState == FieldStateEnum.Mandatory && AttachedFilesCount == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks only the first invoice. A mission order with a mandatory departure fails when
        /// that invoice's details deserialize to a value whose Departure is empty. Details that
        /// fail to deserialize to a value, and every non-order mission, pass.
        /// </summary>
        public bool isValidMissionOrder(Dictionary<string, string> companyConfigurationSettings)
        {
            if (MissionType == MissionType.MissionOrder && companyConfigurationSettings.GetDepartureFieldState() == FieldStateEnum.Mandatory && !InvoiceList.IsNullOrEmpty())
            {
                var invoice = InvoiceList.FirstOrDefault();
                var odm = invoice.CategoryExtraDataStr.FromSerializedString<MissionOrderDetails>(SerializationType.Xaml);

                if (odm != null && odm.Departure.IsNullOrEmpty())
                {
                    return false;
                }
            }

            return true;
        }
    }
}
