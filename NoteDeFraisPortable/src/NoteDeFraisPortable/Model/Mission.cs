using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Model.Service;
using SQLite.Net.Attributes;
using Newtonsoft.Json;
using System.ComponentModel;
using NoteDeFraisPortable.Helpers;
using Bratera.Service.Common;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Represents a Mission
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class Mission : ABindableWithSyncStateAndReadOnly, IWithName, IMission, IWithId, IPersistentObject, IWithSubStatus, ITaggable, IWithLastChangedBy, IWithAttachedFiles, IWithExtraData
    {
        /// <summary>
        /// Cache for GetExtendedMission; once it is filled, later changes to the view model's list
        /// are not seen by this instance.
        /// </summary>
        private ExtendedMission _extendedMission;

        /// <summary>
        /// Initializes a new instance of the <see cref="Mission"/> class.
        /// </summary>
        public Mission()
        {
            // Creation time is stored in UTC; code that displays it must convert it to local time.
            this.DateCreation = DateTime.UtcNow;
        }

        /// <summary>
        /// Creates a new <see cref="Mission"/>
        /// </summary>
        /// <param name="name">mission name</param>
        /// <param name="missionState">mission state</param>
        /// <param name="missionType">mission type</param>
        /// <param name="company_Id">company</param>
        /// <returns>the created <see cref="Mission"/></returns>
        public Mission(string name, MissionState missionState, MissionType missionType, Guid company_Id)
        {
            this.Name = name;
            // This overload always makes a new identity, while the one taking missionId reuses an
            // existing identity.
            this.Id = Guid.NewGuid();
            this.State = missionState;
            this.MissionType = missionType;
            this.Company_Id = company_Id;
            this.DateCreation = DateTime.UtcNow;
        }

        /// <summary>
        /// Creates a new <see cref="Mission"/> with given id
        /// </summary>
        /// <param name="missionId">mission id</param>
        public Mission(Guid missionId)
        {
            this.Id = missionId;
            this.DateCreation = DateTime.UtcNow;
        }

        /// <summary>
        /// Creates a new <see cref="Mission"/> with given id
        /// </summary>
        /// <param name="missionId">mission id</param>
        /// <param name="name">mission name</param>
        /// <param name="missionState">mission state</param>
        /// <param name="missionType">mission type</param>
        /// <param name="company_Id">company</param>
        /// <returns>the created <see cref="Mission"/></returns>
        public Mission(Guid missionId, string name, MissionState missionState, MissionType missionType, Guid company_Id)
        {
            this.Name = name;
            this.Id = missionId;
            this.State = missionState;
            this.MissionType = missionType;
            this.Company_Id = company_Id;
            this.DateCreation = DateTime.UtcNow;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Mission"/> class.
        /// </summary>
        /// <param name="mission">mission</param>
        public Mission(Mission mission)
        {
            // Copies the members from the source mission, so the new instance gets the same Id as
            // the source.
            this.MemberwiseUpdateUsing(mission);
        }

        /// <summary>
        /// Gets or sets the name of the mission.
        /// </summary>
        /// <value>
        /// The name of the mission.
        /// </value>
        [Column("Name")]
        [DataMember]
        public string Name { get; set; }

        [Column("Description")]
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// MissionCreationDate
        /// </summary>
        [Column("DateCreation")]
        [DataMember]
        public DateTime DateCreation { get; set; }

        /// <summary>
        /// Prévisionnel
        /// </summary>
        [Column("Budget")]
        [DataMember]
        public decimal? Budget { get; set; }

        /// <summary>
        /// MissionType
        /// </summary>
        [Column("MissionType")]
        [DataMember]
        public MissionType MissionType { get; set; }

        /// <summary>
        /// MissionState
        /// </summary>
        [Column("State")]
        [DataMember]
        public MissionState State { get; set; }

        /// <summary>
        /// Internal comment
        /// </summary>
        [Column("Comments")]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string Comments { get; set; }

        /// <summary>
        /// Gets IdShort
        /// </summary>
        [Column("IdShort")]
        [DataMember]
        public string IdShort { get; set; }

        /// <summary>
        /// Last accounting period
        /// </summary>
        [Column("AccountingPeriod")]
        [DataMember]
        public string AccountingPeriod { get; set; }

        /// <summary>
        /// Current sub status
        /// </summary>
        [Column("SubStatus")]
        [DataMember]
        public SubStatusEnum? SubStatus { get; set; }

        /// <summary>
        /// Current Validator
        /// </summary>
        [Column("CurrentValidator_Id")]
        [DataMember]
        public Guid? CurrentValidator_Id { get; set; }

        /// <summary>
        /// Current Validator fullName
        /// or fullName if not null
        /// or mail if not null
        /// </summary>
        [Column("CurrentValidatorFullName")]
        [DataMember]
        [NotPersisted]
        public string CurrentValidatorFullName { get; set; }

        /// <summary>
        /// Last time a reminder where sent for entering this state
        /// </summary>
        [Column("LastValidatorReminderDate")]
        [DataMember]
        public DateTime? LastValidatorReminderDate { get; set; }

        /// <summary>
        /// Gets or sets the restitutionMissionParentId.
        /// </summary>
        /// <value>
        /// The parent of the restitution.
        /// </value>
        [Column("RestitutionParent_Id")]
        [DataMember]
        public Guid? RestitutionParent_Id { get; set; }

        /// <summary>
        /// No Column attribute, so the SQLite column takes the property name.
        /// </summary>
        [DataMember]
        public Guid? Company_Id { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the owner has declared this mission with issues
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public bool HasIssues { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether all users can see issues or only approvers.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public bool HasIssuesOnlyApproversCanSee { get; set; }

        /// <summary>
        /// Gets or sets the file count.
        /// </summary>
        /// <value>
        /// The file count.
        /// </value>
        [Column("AttachedFilesCount")]
        [DataMember]
        public int AttachedFilesCount { get; set; }

        /// <summary>
        /// Gets or sets the submit date.
        /// </summary>
        /// <value>
        /// The submit date.
        /// </value>
        [DataMember(IsRequired = false, EmitDefaultValue = false), Ignore]
        public DateTime? LastSubmitDate { get; set; }

        /// <summary>
        /// Gets or sets the approval date.
        /// </summary>
        /// <value>
        /// The approval date.
        /// </value>
        [Ignore, DataMember(IsRequired = false, EmitDefaultValue = false)]
        public DateTime? LastApprovalDate { get; set; }

        /// <summary>
        /// Gets or sets the close date.
        /// </summary>
        /// <value>
        /// The close date.
        /// </value>
        [DataMember(IsRequired = false, EmitDefaultValue = false), Ignore]
        public DateTime? LastCloseDate { get; set; }

        /// <summary>
        /// Gets or sets the reject date.
        /// </summary>
        /// <value>
        /// The reject date.
        /// </value>
        [DataMember(IsRequired = false, EmitDefaultValue = false), Ignore]
        public DateTime? LastRejectDate { get; set; }
        /// <summary>
        /// Holds the serialized dictionary written by SetExtraData; it is ignored by SQLite, so it
        /// only travels through serialization.
        /// </summary>
        [Ignore, DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string ExtraData { get; set; }

        /// <summary>
        /// Gets the extended mission.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns></returns>
        public ExtendedMission GetExtendedMission(IViewModel model)
        {
            // A null model returns null without filling the cache, so a later call with a real
            // model still looks the mission up.
            if (model == null)
                return null;

            // A lookup that finds nothing leaves the cache null, so the lookup is repeated on
            // every later call.
            if (this._extendedMission == null)
                this._extendedMission = model.ExtendedMissions.FirstOrDefault(m => m.Id == this.Id);

            return this._extendedMission;
        }

        /// <summary>
        /// Gets the extended mission.
        /// </summary>
        public ExtendedMission ExtendedMission => this.GetExtendedMission(ViewModel.Current);

        /// <summary>
        /// Gets a new instance of the exact type if the mission.
        /// </summary>
        /// <param name="mission">The mission.</param>
        /// <returns></returns>
        public static Mission GetMissionAsExactType(Mission mission)
        {
            // A subclass instance is flattened into a plain Mission, for example where the exact
            // type matters for storage or serialization. Only the members listed here are copied,
            // so a new property must be added here as well, or it is lost.
            return mission.GetType() == typeof(Mission) ? mission : new Mission
            {
                Budget = mission.Budget,
                SyncVersion = mission.SyncVersion,
                CreationVersion = mission.CreationVersion,
                DateCreation = mission.DateCreation,
                Description = mission.Description,
                Id = mission.Id,
                Name = mission.Name,
                MissionType = mission.MissionType,
                SyncState = mission.SyncState,
                State = mission.State,
                AccountingPeriod = mission.AccountingPeriod,
                CurrentValidator_Id = mission.CurrentValidator_Id,
                LastValidatorReminderDate = mission.LastValidatorReminderDate,
                Company_Id = mission.Company_Id,
                HasIssues = mission.HasIssues,
                HasIssuesOnlyApproversCanSee = mission.HasIssuesOnlyApproversCanSee,
                RestitutionParent_Id = mission.RestitutionParent_Id,
                IdShort = mission.IdShort,
                Comments = mission.Comments,
                LastApprovalDate = mission.LastApprovalDate,
                LastCloseDate = mission.LastCloseDate,
                LastRejectDate = mission.LastRejectDate,
                LastSubmitDate = mission.LastSubmitDate,
                SubStatus = mission.SubStatus,
                AttachedFilesCount = mission.AttachedFilesCount,
                ExtraData = mission.ExtraData,
            };
        }

        /// <summary>
        /// Maps the mission's current state, which must already be set, to the workflow event to
        /// record. Mission orders and expense reports use separate event families.
        /// </summary>
        public EventType GetEventTypeFromStateAndEventSource(WorkflowTypeEnum? workflowType, bool? hasReviewer, bool? isOwnerFirstSubmitAction, EventSource eventSource)
        {
            if (MissionType == MissionType.MissionOrder)
            {
                switch (this.State)
                {
                    case MissionState.CancelledByUser:
                        return EventType.MissionOrderStateChangedCancelledByUser;
                    case MissionState.Submitted:
                        // The reviewer variant needs all three conditions to be true; a null for
                        // any of the nullable arguments falls back to the plain submitted event.
                        if (hasReviewer == true && isOwnerFirstSubmitAction == false && workflowType == WorkflowTypeEnum.WithReviewer)
                        {
                            return EventType.MissionOrderStateChangedSubmittedWithReviewer;
                        }

                        return EventType.MissionOrderStateChangedSubmitted;
                    case MissionState.Rejected:
                        return EventType.MissionOrderStateChangedRejected;
                    case MissionState.Validated:
                        // A validation caused by export to finance is reported as automatic, and
                        // for both mission types it uses the same event.
                        return eventSource.Equals(EventSource.ExportToFinance) ? EventType.AutomaticValidatedMissionAfterExport : EventType.MissionOrderStateChangedValidated;
                    case MissionState.ValidationOnHold:
                        return EventType.MissionStateChangedValidationOnHold;
                    case MissionState.ExceptionnalCheck:
                        return EventType.MissionStateChangedExceptionnalCheck;
                    // Any state not listed here, Open included, is reported as a new-state event
                    // for mission orders.
                    default:
                        return EventType.MissionOrderStateChangedStateNew;
                }
            }

            switch (this.State)
            {
                case MissionState.Open:
                    return EventType.MissionStateChanged;
                case MissionState.CancelledByUser:
                    return EventType.MissionStateChangedCancelledByUser;
                case MissionState.Dispute:
                    return EventType.MissionStateChangedDispute;
                case MissionState.Submitted:
                    if (hasReviewer == true && isOwnerFirstSubmitAction == false && workflowType == WorkflowTypeEnum.WithReviewer)
                    {
                        return EventType.MissionStateChangedSubmittedWithReviewer;
                    }

                    return EventType.MissionStateChangedSubmitted;
                case MissionState.Rejected:
                    return EventType.MissionStateChangedRejected;
                // For validations, the source of the event matters here, unlike all the other
                // states.
                case MissionState.Validated:
                    return eventSource.Equals(EventSource.ExportToFinance) ? EventType.AutomaticValidatedMissionAfterExport : EventType.MissionStateChangedValidated;
                case MissionState.ValidationOnHold:
                    return EventType.MissionStateChangedOnValidationOnHold;
                case MissionState.CancelAccounting:
                    return EventType.MissionStateChangedCancelAccounting;
                // New states added to MissionState end up in this default case unless a case is
                // added for them.
                default:
                    return EventType.MissionStateChangedStateNew;
            }
        }

        /// <summary>
        /// Every state except Open, Rejected and the unlisted ones makes the mission read-only. The
        /// value is always written to Json, even when false.
        /// </summary>
        [Ignore, JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public override bool IsReadOnly => this.State == MissionState.Validated || this.State == MissionState.Submitted
                    || this.State == MissionState.CancelAccounting || this.State == MissionState.CancelledByUser || this.State == MissionState.Dispute
                    || this.State == MissionState.ValidationOnHold;

        /// <summary>
        /// Gets the color of the state.
        /// </summary>
        /// <returns></returns>
        public object GetStateColor(bool forSerialization)
        {
            // A non-short-circuit | is used, but both sides are plain booleans, so the result is
            // the same as with ||. With no view model, or when serializing, the old mobile color
            // is returned instead of a platform color object.
            return ViewModel.Current == null | forSerialization ? StateStyle.GetStateColorForOldMobile(this.State) : ViewModel.Current.GetPlatformSpecificStateColor(State);
        }

        /// <summary>
        /// Gets the state style.
        /// </summary>
        /// <returns></returns>
        public StateStyle GetStateStyle()
        {
            // A mission still in validation is always shown yellow, whatever its own state style
            // would be.
            return MissionsHelpers.IsInValidationState(this.State, this.CurrentValidator_Id) ? StateStyle.GetStateStyleByColor("yellow") : StateStyle.GetStateStyle(this.State);
        }

        /// <summary>
        /// Gets the attached files count.
        /// </summary>
        /// <returns></returns>
        public int? GetAttachedFilesCount()
        {
            return this.AttachedFilesCount;
        }

        /// <summary>
        /// Sets the attached files count.
        /// </summary>
        /// <param name="attachedFilesCount">The attached files count.</param>
        public void SetAttachedFilesCount(int? attachedFilesCount)
        {
            // Null is stored as 0 because the column is not nullable.
            this.AttachedFilesCount = attachedFilesCount ?? 0;
        }

        public Guid GetElementIdForAttachementEvent()
        {
            return Id;
        }

        public bool IsValidated()
        {
            // Validated is only final once no validator is left; a Validated state with a pending
            // validator does not count.
            return this.State == MissionState.Validated && !this.CurrentValidator_Id.HasValue;
        }

        public void SetExtraData(IReadOnlyDictionary<string, object> extraData)
        {
            ExtraData = extraData.ToSerializedString();
        }

        public IReadOnlyDictionary<string, object> GetExtraData()
        {
            try
            {
                // Empty or whitespace data, and data that fails to parse, both give an empty
                // dictionary, so callers never receive null.
                return string.IsNullOrWhiteSpace(ExtraData) ? new Dictionary<string, object>() : ExtraData.FromSerializedString<Dictionary<string, object>>();
            }
            catch
            {
                return new Dictionary<string, object>();
            }
        }
    }
}
