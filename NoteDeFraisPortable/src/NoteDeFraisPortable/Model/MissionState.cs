/*
 * Numbers the states of a mission for storage and for the DataContract exchange, in a first block
 * from 0 to 11 and a second block from 50 to 71. Attributes decide which members appear in the
 * partner management API description and which are hidden from it. The aliases at the end give
 * extra names to existing values and add no new states.
 */
using System.Runtime.Serialization;
using System;
using Bratera.Service.Common.Model;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Values are explicit and skip 1; keep them fixed since they are stored and exchanged.
    /// </summary>
    [DataContract( Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData" )]
    public enum MissionState
    {
        [EnumMember]
        Active = 0,

        /// <summary>
        /// Submitted is 2, so a cast from 1 gives a value with no member name.
        /// </summary>
        [EnumMember]
        Submitted = 2,

        [EnumMember]
        Rejected = 3,

        [EnumMember]
        Validated = 4,

        [EnumMember]
        Closed = 5,

        [EnumMember]
        ValidatedAndExported = 6,

        /// <summary>
        /// ShowInSwagger lists this member in the partner management API description, as it does
        /// PreSubmitted, Canceled and InValidation.
        /// </summary>
        [EnumMember]
        [ShowInSwagger(ShowInSwaggerAttribute.ApiSwaggerFiles.BrateraPartnerManagement)]
        Reimbursed = 7,

        [EnumMember]
        [ShowInSwagger(ShowInSwaggerAttribute.ApiSwaggerFiles.BrateraPartnerManagement)]
        PreSubmitted = 8,


        /// <summary>
        /// Hidden from the generated API description by OpenApiIgnoreEnum.
        /// </summary>
        [EnumMember]
        [OpenApiIgnoreEnum]
        ActiveForReviewerOrAdmin = 9,

       [EnumMember]
       [ShowInSwagger(ShowInSwaggerAttribute.ApiSwaggerFiles.BrateraPartnerManagement)]
        Canceled = 10,

       /// <summary>
       /// Hidden from the generated API description in the same way as ActiveForReviewerOrAdmin.
       /// </summary>
       [EnumMember]
       [OpenApiIgnoreEnum]
       Expired = 11,

        /// <summary>
        /// Computed only; never assign or store this state, hence the Obsolete marker.
        /// </summary>
        [EnumMember]
        [Obsolete( "Dont assign this to mission's state, this state is calculated and it must not exist in DB" )]
        [ShowInSwagger( ShowInSwaggerAttribute.ApiSwaggerFiles.BrateraPartnerManagement )]
        InValidation = 50,
        /// <summary>
        /// From here on, members continue the second block one by one after InValidation 50, up to
        /// 71.
        /// </summary>
        [EnumMember]
        Dispute = 51,
        [EnumMember]
        CancelAccounting = 52,
        [EnumMember]
        ValidationOnHold = 53,
        [EnumMember]
        ExceptionnalCheck = 54,
        [EnumMember]
        Partner = 55,
        [EnumMember]
        APPROVED = 56,
        [EnumMember]
        ACCOUNTED = 57,
        [EnumMember]
        Invoiced = 58,
        [EnumMember]
        Sent = 59,
        [EnumMember]
        Recovered = 60,
        [EnumMember]
        Deleted = 61,
        [EnumMember]
        Ready = 62,
        [EnumMember]
        InProgress = 63,
        [EnumMember]
        Started = 64,
        [EnumMember]
        ValidationRefused = 65,
        [EnumMember]
        ValidationDelegated = 66,
        [EnumMember]
        ValidationImpossible = 67,
        [EnumMember]
        Prepared = 68,
        [EnumMember]
        MissionValidatedByCurrentApprover = 69,
        [EnumMember]
        MissionNotInValidationModifiable = 70,
        [EnumMember]
        MissionNotInValidationNotModifiable = 71,
        /// <summary>
        /// None, Draft and Open all equal 0, so each of them compares equal to Active.
        /// </summary>
        None = Active,
        Draft = Active,
        Open = Active,
        Refused = Rejected,
        Exported = ValidatedAndExported,
        EXPORTED = ValidatedAndExported,
        Refunded = Reimbursed,
        Submited = Submitted,
        Valided = Validated,
        VALIDATED = Validated,
        /// <summary>
        /// Validating, UnderValidation and WaitingValidation all equal 50, the computed
        /// InValidation state.
        /// </summary>
        Validating = InValidation,
        UnderValidation = InValidation,
        WaitingValidation = InValidation,
        InReview = PreSubmitted,
        CancelledByUser = Canceled,
        Done = Closed,
    }

    /// <summary>
    /// Dashboard values start at 20 so they never overlap MissionState values.
    /// </summary>
    public enum MissionStateForDashboardPartner
    {
        /// <summary>
        /// Submitted here is 20, while MissionState.Submitted is 2, so a cast between the two enums
        /// does not keep the meaning.
        /// </summary>
        [EnumMember]
        Submitted = 20,

        [EnumMember]
        Unsent = 21,

        [EnumMember]
        ValidatedAndExported = 22,

        /// <summary>
        /// Lowercase closed is 23, and a case-sensitive parse of "Closed" does not match it.
        /// </summary>
        [EnumMember]
        closed = 23,
    }
}
