/*
 * Declares the contract for a workflow item whose state is a value type T. It exposes a name,
 * comments, the current validator, the last reminder date and the state. Its methods choose
 * receivers, validators and reviewers, check whether an operation or status update is allowed, and
 * compute the next state. Sync state, id and persistence come from the base interfaces.
 */
using NoteDeFraisPortable.WebService;
using System;
using System.Collections.Generic;
using Bratera.Service;
using Bratera.Service.Common;

namespace NoteDeFraisPortable.Model
{
    public interface IWfElement<T> : IWithSyncState, IWithId, IPersistentObject where T : struct
    {
        String Name { get; set; }
        Guid? CurrentValidator_Id { get; set; }
        DateTime? LastValidatorReminderDate { get; set; }
        String Comments { get; set; }
        T State { get; set; }
        EventType GetEventTypeFromStateAndEventSource(WorkflowTypeEnum? workflowType, bool? hasReviewer, bool? isOwnerFirstSubmitAction, EventSource eventSource);
        /// <summary>
        /// Returns the receiver ids and, through the out parameter, the internal role they were
        /// selected for, so one call gives both.
        /// </summary>
        List<Guid> GetReceiverIds(UserAndLogin owner, out InternalUserFunction receiverUserFunction, bool hasWorkflowWithReviewer, Guid? ownerAccountant = null, OperationType? operation = null);
        /// <summary>
        /// The HashSet result holds each validator id once, even when it is found more than once.
        /// </summary>
        HashSet<Guid> GetProjectValidatorsId(UserAndLogin owner, bool shouldGetOwnerAsValidator, out bool hasItemsWithoutProjectValidator);
        HashSet<Guid> GetProjectReviewersIds(UserAndLogin owner
          , bool shouldGetOwnerAsReviewer
          , out bool hasItemsWithoutProjectReviewer
          , bool hasWorkflowWithReviewer);
        /// <summary>
        /// userFunction is passed by ref, so an implementation can replace the caller's value.
        /// </summary>
        void FixUserFunctionAndOperation(UserAndLogin caller, IUserAndLogin owner, IUpdateWfElementStateInput updateInput, ref UserFunction? userFunction, bool isManagerReviewerOrValidator);
        bool IsValidWfElement(OperationType operationType, out Tuple<ResultCodeEnum, string> errorTuple, bool hasWorkflowByVehicles);
        BaseResponse IsAllowedToUpdateStatus(IUpdateWfElementStateInput updateInput, Dictionary<string, string> configurationSettings, UserAndCompany owner, UserFunction? userFunction, IUserAndLogin caller, bool userHasBankAccount = false);
        bool ShouldNotify(UserAndLogin owner);
        /// <summary>
        /// T is constrained to struct, so T? is Nullable&lt;T&gt; and the result can be null,
        /// unlike GetNextStateAfterSubmit. validatorId is assigned on every normal return because
        /// it is an out parameter.
        /// </summary>
        T? GetNextStateAndValidator(WorkflowChain workflowChain, out Guid validatorId, bool isSubmit = false);
        T GetNextStateAfterSubmit(UserAndLogin owner);
        List<Guid> GetExternalValidators(UserAndLogin caller);
        Comment TryGetLatestValidationOrRejectionComment(Event wfElementEvent);
        bool IsFinalState();
        bool ShouldSetValidationOrRejectionMessage();
        String StateStr { get; }
        bool CorrectWfElementType();
        bool ShouldSendPushNotificationOnSubmit();
        string GetIdStr();
    }
}
