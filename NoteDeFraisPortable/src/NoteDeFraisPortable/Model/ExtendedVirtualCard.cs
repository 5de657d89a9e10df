/*
 * Wraps a stored virtual card or budget with display text and workflow logic. Each constructor
 * copies the stored record, clamps a negative available amount to zero and, for a non-recurring
 * card, sets State to Expired once its expiry date has passed. Display properties localize state
 * names and format amounts through the current view model when there is one, and otherwise through
 * the serialized localization context. The workflow methods read State to choose event types, next
 * states, notification receivers and whether an update is allowed. In this class State is changed
 * only during construction.
 */
using NoteDeFraisPortable.Helpers;
using Bratera.Common.Taxes;
using Bratera.Foundations.Globalization;
using Newtonsoft.Json;
using Bratera.Service.Common;
using SQLite.Net.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using NoteDeFraisPortable.WebService;
using Bratera.Helpers;
using NoteDeFraisPortable.Model.Payment;
using Bratera.Service;

namespace NoteDeFraisPortable.Model {
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ExtendedVirtualCard : VirtualCardInDb, IWfElement<CardState>, IWithSyncState {
        /// <summary>
        /// Serialized under the short member name "L". It is used for strings and culture only when
        /// no current view model exists.
        /// </summary>
        [DataMember(Name = "L")] readonly LocContext locContext;
        [DataMember] public string TeamName { get; set; }
        [DataMember] public BrateraCardStatus? BrateraCardStatus { get; set; }
        [DataMember] public Project Project { get; internal set; }
        /// <summary>
        /// Set only by the constructor that takes overrideUtcNow. In every other case
        /// SetVirtualCardState compares against the real UTC date.
        /// </summary>
        readonly DateTime? utcNowOverride;
        /// <summary>
        /// Parameterless constructor for deserialization or the database. It runs no expiry check.
        /// </summary>
        public ExtendedVirtualCard() {
            ResetAvailableAmount();
        }
        public ExtendedVirtualCard(VirtualCardInDb virtualCardInDb, PaymentConfigs paymentConfigs,  LocContext locContext, Func<string, string> decryptFunc,
            string requesterFullName = null, Project project = null, bool callerCanUpdateState = false, bool callerCanUpdateVirtualCard = false, DateTime? overrideUtcNow = null, BudgetMembership budgetMembership = null, BrateraCard brateraCard = null)
            : this(virtualCardInDb, decryptFunc, requesterFullName, project, callerCanUpdateState, callerCanUpdateVirtualCard, overrideUtcNow, budgetMembership, brateraCard) {
            // Runs after the chained constructor, whose SetVirtualCardState call saw
            // PaymentConfigs before it was assigned here, so the state is worked out again below.
            this.locContext = locContext;
            PaymentConfigs = paymentConfigs;
            // Throws only when both ids are present and differ. A null config, or a card with no
            // PaymentConfigsId, passes.
            if (paymentConfigs != null && PaymentConfigsId.HasValue && paymentConfigs.Id != PaymentConfigsId.Value) {
                throw new ArgumentException("ExtendedVirtualCard_Error bad args: paymentConfig.Id and PaymentConfigsId does not point to the same value");
            }
            // Restores the stored state before recomputing. Otherwise a recurring budget that the
            // chained constructor marked Expired, because PaymentConfigs was still null then,
            // would stay Expired.
            State = virtualCardInDb.State;
            SetVirtualCardState();
            ResetAvailableAmount();
        }
        /// <summary>
        /// Copies the stored card through the base constructor with decryptFunc, then records the
        /// caller's permissions and display data. PaymentConfigs is still null at this point, so
        /// IsNotRecurringBudget returns true during the expiry check.
        /// </summary>
        public ExtendedVirtualCard(VirtualCardInDb virtualCardInDb, Func<string, string> decryptFunc,
            string requesterFullName = null, Project project = null, bool callerCanUpdateState = false, bool callerCanUpdateVirtualCard = false,DateTime? overrideUtcNow = null, BudgetMembership budgetMembership = null, BrateraCard brateraCard = null)
            : base(virtualCardInDb, decryptFunc) {
            Id = virtualCardInDb.Id;
            RequesterFullName = requesterFullName;
            Project = project;
            CallerCanUpdateState = callerCanUpdateState;
            CallerCanUpdateVirtualCard = callerCanUpdateVirtualCard;
            utcNowOverride = overrideUtcNow;
            // Expiry is worked out once at construction against overrideUtcNow or else the current
            // UTC date; State is not updated later as time passes.
            SetVirtualCardState();
            ResetAvailableAmount();
            // The team name is the budget membership's Name, or null when no membership is given.
            TeamName = budgetMembership?.Name;
            BrateraCardStatus = brateraCard?.CombinedStatus;
        }
        public ExtendedVirtualCard(LocContext locContext) {
            this.locContext = locContext;
            ResetAvailableAmount();
        }
        /// <summary>
        /// Builds the card from a VirtualCard and copies its sync bookkeeping. No override date is
        /// possible here, so expiry uses the current UTC date.
        /// </summary>
        public ExtendedVirtualCard(VirtualCard virtualCard, LocContext locContext, Guid ownerId, Project project, Func<string, string> decryptFunc) : base(virtualCard, decryptFunc) {
            Id = virtualCard.Id;
            this.locContext = locContext;
            SyncState = virtualCard.SyncState;
            SyncVersion = virtualCard.SyncVersion;
            CreationVersion = virtualCard.CreationVersion;
            Project = project;
            SetVirtualCardState();
            ResetAvailableAmount();
        }
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public string StateStr {
            get {
                var lm = GetLocalizationManager();
                return lm == null ? State.ToString() : lm.GetLocalizedString(((CardType == CardType.Swan ? "budget" : "virtualCard") + ".State." + State));
            }
        }
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public object StateColor => ViewModel.Current == null ? StateStyle.GetStateColorForOldMobile(State) : ViewModel.Current.GetPlatformSpecificStateColor(State);
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public StateStyle StateStyle => StateStyle.GetStateStyle(State);

        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public string TooltipStateStr {
            get {
                var lm = GetLocalizationManager();
                return lm == null ? State.ToString() : lm.GetLocalizedString(((CardType == CardType.Swan ? "budget" : "virtualCard") + ".tooltipState." + State));
            }
        }

        [Ignore]
        [IgnoreDataMember]
        public object StateColorHexa => StateStyle.GetStateColorForOldMobile(State);
        [Ignore]
        [IgnoreDataMember]
        public string IdStr => Id != Guid.Empty ? Id.ToString() : string.Empty;

        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public string CardExpirationDateStr => State == CardState.Approved || State == CardState.Expired
            ? CardExpirationDate?.ToString(Constants.ExpirationDateFormatForPayment, System.Globalization.CultureInfo.InvariantCulture) ?? string.Empty
            : ExpirationDate?.ToString(Constants.ExpirationDateFormatForPayment, System.Globalization.CultureInfo.InvariantCulture) ?? string.Empty;

        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public string RequesterFullName { get; set; }

        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public bool CallerCanUpdateState { get; set; }

        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public bool CallerCanUpdateVirtualCard { get; set; }

        [NotPersisted]
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public PaymentConfigs PaymentConfigs { get; set; }
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public string AmountStrWithCurrency => $"{AmountStr} {CurrencySymbol}";
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public string AmountStr => GetFormattedAmount(Amount);

        [Ignore]
        [IgnoreDataMember]
        public string CardNumberStr {
            get {
                if (DecryptedCardNumber != null && DecryptedCardNumber.Length == 16) {
                    string cardNumber = DecryptedCardNumber;
                    return _cardNumberStr ?? new string('•', 4) + " " + new string('•', 4) + " " + new string('•', 4) + " " + cardNumber.Substring(cardNumber.Length - 4);
                }
                return _cardNumberStr;
            }
            set => _cardNumberStr = value;
        }
        /// <summary>
        /// The pattern comes from the currency symbol. The culture comes from locContext's
        /// language, or, when that lookup gives null, from the user of the given model or of the
        /// current view model, one of which must then exist.
        /// </summary>
        public string GetFormattedAmount(decimal amount, IViewModel model = null) {
            var format = ViewModel.GetCurrencyFormatPattern(CurrencySymbol);
            var culture = BaseLocalizedResourceManager.GetCultureInfo(locContext?.UserLanguage) ?? (model ?? ViewModel.Current).User.GetCulture();
            return amount.ToString(format, culture);
        }
        /// <summary>
        /// Prefers the card's own currency, then the current user's currency, and otherwise null.
        /// </summary>
        public string CurrencySymbol => Currency ?? (ViewModel.Current?.User != null ? ViewModel.Current.User.Currency : null);

        string _cardNumberStr;

        /// <summary>
        /// The current view model takes priority over the card's own locContext. Null means callers
        /// fall back to unlocalized keys.
        /// </summary>
        LocalizationManager GetLocalizationManager() {
            if (ViewModel.Current != null) {
                return ViewModel.Current.Localization;
            } else if (locContext != null) {
                return LocalizationManager.GetLocalizationManager(locContext);
            }
            return null;
        }
        /// <summary>
        /// On an owner's first submit, the result is AutoApproved if the card is already Approved
        /// and Submit otherwise. In all other cases the current State is mapped, and any state not
        /// listed yields Disable. eventSource does not affect the result.
        /// </summary>
        public EventType GetEventTypeFromStateAndEventSource(WorkflowTypeEnum? workflowType, bool? hasReviewer, bool? isOwnerFirstSubmitAction, EventSource eventSource) {
            if (isOwnerFirstSubmitAction.HasValue && isOwnerFirstSubmitAction.Value) {
                if (State == CardState.Approved) {
                    return EventType.AutoApproved;
                } else
                    return EventType.Submit;
            } else {
                switch (State) {
                    case CardState.PreSubmitted:
                        return EventType.Submit;
                    case CardState.PendingApproval:
                        // AutoReject needs every condition to be explicitly true: a reviewer
                        // exists, this is not the owner's first submit, and the workflow type is
                        // WithReviewer. A null in any of them falls through to Submit.
                        if (hasReviewer.HasValue && hasReviewer.Value && isOwnerFirstSubmitAction.HasValue && !isOwnerFirstSubmitAction.Value && workflowType.HasValue && workflowType == WorkflowTypeEnum.WithReviewer) {
                            return EventType.AutoReject;
                        }
                        return EventType.Submit;
                    case CardState.Validated:
                        return EventType.Validate;
                    case CardState.Rejected:
                        return EventType.Reject;
                    case CardState.Approved:
                        return EventType.Approve;
                    default:
                        return EventType.Disable;
                }
            }
        }

        /// <summary>
        /// Keeps virtual-card rules whose Budget is at or below the card Amount, and skips null
        /// entries. Error rules come before warning rules, so an error rule is returned whenever
        /// one applies. An empty match gives null, and a null list throws in LINQ.
        /// </summary>
        public ExtendedRule GetAffectedRuleForVirtualPayment(List<ExtendedRule> rules) {
            var errorBudgetRules = rules.Where(r => r != null && r.RuleType == RuleType.Error && r.RuleElementType == RuleElementType.VirtualCards && r.Budget <= Amount).ToList();
            var warningBudgetRules = rules.Where(r => r != null && r.RuleType == RuleType.Warning && r.RuleElementType == RuleElementType.VirtualCards && r.Budget <= Amount).ToList();
            List<ExtendedRule> ruleList = new List<ExtendedRule>();
            ruleList.AddRange(errorBudgetRules);
            ruleList.AddRange(warningBudgetRules);
            return ruleList.FirstOrDefault();
        }

        /// <summary>
        /// Always sets receiverUserFunction. It returns the validator or reviewer ids when the
        /// state calls for them, and otherwise the owner's own id.
        /// </summary>
        public List<Guid> GetReceiverIds(UserAndLogin owner, out InternalUserFunction receiverUserFunction, bool hasWorkflowWithReviewer, Guid? ownerAccountant = null, OperationType? operation = null) {
            bool hasItemsWithoutProjectValidator;
            var validatorIds = GetProjectValidatorsId(owner, false, out hasItemsWithoutProjectValidator);
            bool hasItemsWithoutProjectReviewer;
            var reviewerIds = GetProjectReviewersIds(owner, false, out hasItemsWithoutProjectReviewer, hasWorkflowWithReviewer);
            // The branches are checked in order. Project validators or reviewers win over the
            // owner's manager or reviewer. The owner's manager or reviewer is added to a project
            // list only when some items lack a project approver and they are not already in it.
            if (State == CardState.PendingApproval && validatorIds.Count > 0) {
                receiverUserFunction = InternalUserFunction.Validator;
                if (owner.HasManager() && hasItemsWithoutProjectValidator && !validatorIds.Contains(owner.Manager_Id.Value)) {
                    validatorIds.Add(owner.Manager_Id.Value);
                }
                return validatorIds.ToList();
            } else if (State == CardState.PreSubmitted && reviewerIds.Count > 0) {
                receiverUserFunction = InternalUserFunction.ProjectReviewer;
                if (owner.HasReviewer() && hasItemsWithoutProjectReviewer && !reviewerIds.Contains(owner.Reviewer_Id.Value)) {
                    reviewerIds.Add(owner.Reviewer_Id.Value);
                }
                return reviewerIds.ToList();
            } else if (State == CardState.PreSubmitted && owner.HasReviewer()) {
                receiverUserFunction = InternalUserFunction.Reviewer;
                return new List<Guid> { owner.Reviewer_Id.Value };
            } else if (State == CardState.PendingApproval && owner.HasManager() &&hasItemsWithoutProjectValidator) {
                receiverUserFunction = InternalUserFunction.Manager;
                return new List<Guid> { owner.Manager_Id.Value };
            } else if (State == CardState.Validated && CurrentValidator_Id.HasValue) {
                receiverUserFunction = InternalUserFunction.Manager;
                return new List<Guid> { CurrentValidator_Id.Value };
            } else {
                // Fallback for every other state, or when no approver is found: the owner is the
                // receiver.
                receiverUserFunction = InternalUserFunction.Employee;
                return new List<Guid> { owner.Id };
            }
        }
        public HashSet<Guid> GetProjectValidatorsId(UserAndLogin owner, bool shouldGetOwnerAsValidator, out bool hasItemsWithoutProjectValidator) {
            hasItemsWithoutProjectValidator = false;
            return new HashSet<Guid>();
        }
        public HashSet<Guid> GetProjectReviewersIds(UserAndLogin owner, bool shouldGetOwnerAsReviewer, out bool hasItemsWithoutProjectReviewer, bool hasWorkflowWithReviewer) {
            hasItemsWithoutProjectReviewer = false;
            return new HashSet<Guid>();
        }

        public void FixUserFunctionAndOperation(UserAndLogin caller, IUserAndLogin owner, IUpdateWfElementStateInput updateInput, ref UserFunction? userFunction, bool isManagerReviewerOrValidator) {
        }
        /// <summary>
        /// Only an Expired card is rejected, with an invalid-state code and a resource key. The
        /// other parameters are not used.
        /// </summary>
        public bool IsValidWfElement(OperationType operationType, out Tuple<ResultCodeEnum, string> errorTuple, bool hasWorkflowByVehicles) {
            errorTuple = null;
            if (State == CardState.Expired) {
                errorTuple = new Tuple<ResultCodeEnum, string>(ResultCodeEnum.InvalidStateError, "virtualCardUpdateStatus.invalidState");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Returns null when the update is allowed. When the admin-self-update setting forbids it,
        /// returns an authentication error whose message is localized when possible, or else the
        /// raw key.
        /// </summary>
        public BaseResponse IsAllowedToUpdateStatus(IUpdateWfElementStateInput updateInput, Dictionary<string, string> configurationSettings, UserAndCompany owner, UserFunction? userFunction, IUserAndLogin caller, bool userHasBankAccount = false) {
            var lm = GetLocalizationManager();
            if (!SettingsHelpers.CanAdminUpdateHisOwnRequests(updateInput.Operation, configurationSettings, owner.Id, userFunction, caller.Id)) {
                return new BaseResponse(ResultCodeEnum.AuthenticationError, lm?.GetLocalizedString("virtualCardsUpdateStatus.admin.notAllowed") ?? "virtualCardsUpdateStatus.admin.notAllowed");
            }
            return null;
        }
        /// <summary>
        /// A notification is sent only when someone is waiting to act: a manager for
        /// PendingApproval, or a reviewer for PreSubmitted.
        /// </summary>
        public bool ShouldNotify(UserAndLogin owner) {
            return (State == CardState.PendingApproval && owner.HasManager()) || (State == CardState.PreSubmitted && owner.HasReviewer());
        }

        /// <summary>
        /// The chain must hold exactly two optional validators, or the result is null. Starting
        /// from a position chosen by State, null slots are skipped. The first set validator becomes
        /// validatorId and its position picks the state. When none is left, validatorId stays
        /// Guid.Empty and the state is Validated.
        /// </summary>
        public CardState? GetNextStateAndValidator(Bratera.Service.Common.WorkflowChain workflowChain, out Guid validatorId, bool isSubmit = default) {
            validatorId = Guid.Empty;
            var validators = workflowChain.PartOneValidators;
            if (validators.Count != 2) {
                return null;
            }
            // Rejected or submit starts at slot 0, PreSubmitted starts at slot 1, and every other
            // state starts at slot 2. Example: Rejected with validators [null, M] skips to slot 1,
            // so validatorId is M and the result is PendingApproval.
            int currentValidatorIndex = (State == CardState.Rejected || isSubmit) ? 0 : State == CardState.PreSubmitted ? 1 : 2;
            while (currentValidatorIndex < 2 && !validators[currentValidatorIndex].HasValue) currentValidatorIndex++;
            if (currentValidatorIndex < 2)
                validatorId = validators[currentValidatorIndex].Value;
            // Slot 0 maps to PreSubmitted, slot 1 to PendingApproval, and slot 2 (no validator
            // left) to Validated.
            var states = new[] { CardState.PreSubmitted, CardState.PendingApproval, CardState.Validated };
            return states[currentValidatorIndex];
        }
        
        /// <summary>
        /// Skips the review step for an owner who is their own reviewer. If they are also their own
        /// manager, the card goes straight to Approved.
        /// </summary>
        public CardState GetNextStateAfterSubmit(UserAndLogin owner) {
            if (!owner.IsSelfReviewer()) {
                return CardState.PreSubmitted;
            } else if (!owner.IsSelfManager()) {
                return CardState.PendingApproval;
            } else
                return CardState.Approved;
        }

        public bool CanBeApprovedOrRejected() {
            return State == CardState.PendingApproval || State == CardState.PreSubmitted || State == CardState.Validated;
        }
        public bool CanBeDisabled() {
            return State == CardState.Approved || State == CardState.Validated || State == CardState.PreSubmitted || State == CardState.PendingApproval;
        }

        public bool ShouldSetValidationOrRejectionMessage() {
            return State == CardState.Rejected || State == CardState.Approved;
        }
        public bool IsFinalState() {
            return State == CardState.Approved;
        }
        /// <summary>
        /// Deserializes the stored Comments string on every call. Null storage gives null rather
        /// than an empty list.
        /// </summary>
        public List<Comment> GetComments() {
            return Comments == null ? null : SerializationHelpers.FromSerializedString<List<Comment>>(Comments, SerializationType.ServiceEncoding);
        }
        public Comment TryGetLatestComment() {
            var comments = GetComments();
            return (comments == null || comments.Count == 0) ? null : comments.Last();
        }
        /// <summary>
        /// With null workflow arguments, GetEventTypeFromStateAndEventSource maps Rejected,
        /// Validated and Approved to Reject, Validate and Approve. The event must therefore be the
        /// matching decision event for this card.
        /// </summary>
        public Comment TryGetLatestValidationOrRejectionComment(Event wfElementEvent) {
            if ((State == CardState.Rejected || State == CardState.Validated || State == CardState.Approved) && wfElementEvent.ElementType == ElementType.VirtualCard && wfElementEvent.EventType == GetEventTypeFromStateAndEventSource(null, null, null, EventSource.Mobile)) {
                var lastComment = TryGetLatestComment();
                // The latest comment counts only if its date is within five seconds of the event,
                // before or after it.
                if (lastComment != null && Math.Abs((lastComment.Date - wfElementEvent.EventDate).TotalSeconds) < 5)
                    return lastComment;
            }
            return null;
        }

        public bool CorrectWfElementType() {
            return true;
        }

        public bool ShouldSendPushNotificationOnSubmit() {
            return true;
        }

        public string GetIdStr() {
            return "EmployeeBudgetId";
        }

        /// <summary>
        /// A budget has no project approvers, so, as for vehicles, there are no external ones to ask for.
        /// </summary>
        public List<Guid> GetExternalValidators(UserAndLogin caller) {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Clamps a negative available amount to zero. Every constructor calls this, so a built
        /// card never reports less than zero.
        /// </summary>
        void ResetAvailableAmount() {
            if (AvailableAmount < 0)
                AvailableAmount = 0;
        }

        void SetVirtualCardState() {
            // Rejected and Disabled cards, and recurring budgets, are never switched to Expired.
            if (State != CardState.Rejected && State != CardState.Disabled && IsNotRecurringBudget()) {
                //The only time there is a need to compare the original card_expiration_date with the current state is when the are both the same
                if (ActivationDate.Equals(CreationDate) && CardExpirationDate.HasValue && State == CardState.Approved) {
                    // Compared with today's UTC date (or the override date), so a card expires on
                    // the day after its expiry date.
                    State = CardExpirationDate.Value.CompareTo((utcNowOverride ?? DateTime.UtcNow).Date) < 0 ? CardState.Expired : State;
                } else if (ExpirationDate.HasValue) {
                    // Otherwise, when it is set, the general expiry date is used with the same
                    // day-after rule.
                    State = ExpirationDate.Value.CompareTo((utcNowOverride ?? DateTime.UtcNow).Date) < 0 ? CardState.Expired : State;
                }
            }
        }

        /// <summary>
        /// A card without payment configs counts as a one-time budget, so it is subject to expiry.
        /// </summary>
        public bool IsNotRecurringBudget() {
            return PaymentConfigs == null || PaymentConfigs.AutoRenewalFrequency == AutoRenewalFrequency.OneTime;
        }
    }
}
