/*
 * Defines serializable filter and input types that service requests pass along, covering invoice,
 * mission, payment instrument, tag, transaction, user event and user queries, plus project and
 * mission shapes that carry extra ids or history columns. Most classes only copy constructor
 * arguments into data-member properties. The few methods either turn a JSON string of
 * company-to-mission ids into a dictionary or decide, from which criteria are filled in, whether a
 * query must join user, login, manager or reviewer data. The data contract serializer does not run
 * constructors when it reads these types, so any normalization done in a constructor applies only
 * to objects built in code.
 */
using Bratera.Foundations.DotNetExtensions;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.WebService.Api.Input;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Runtime.Serialization;
using Bratera.Service.Common;

namespace Bratera.Service.Common
{
    /// <summary>
    /// Invoice export filters widened with a company id and a serialized map of company ids to
    /// mission ids, for partner-level exports.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class PartnerInvoiceFiltersForExport : InvoiceFiltersForExport
    {
        /// <summary>
        /// Parameterless form that leaves every criterion at the base defaults.
        /// </summary>
        public PartnerInvoiceFiltersForExport()
            : base()
        { }
        /// <summary>
        /// The two company arguments come first and are kept here; the rest go to the base
        /// constructor in the same order, with a final null for the base's last parameter.
        /// </summary>
        public PartnerInvoiceFiltersForExport(string companyMissionsIdsStr = null, Guid? companyId = null, Guid? missionId = null, Guid? categoryId = null, string invoiceNameSubString = null, DateTime? startDate = null, DateTime? endDate = null, MissionState? missionState = null, List<InvoiceState> invoiceStates = null, SyncState? syncState = null, bool? toReimburse = null, List<Guid> userIds = null, List<Guid> missionIds = null, List<Guid> invoiceIds = null, string missionNameSubString = null, string missionIdShortSubstring = null, List<MissionState> missionStates = null, DateFilterType? dateFilterType = null, string payId2 = null, string accountingPeriod = null)
            : base(missionId, categoryId, invoiceNameSubString, startDate, endDate, missionState, invoiceStates, syncState, toReimburse, userIds, missionIds, invoiceIds, missionNameSubString, missionIdShortSubstring, missionStates, dateFilterType, payId2, accountingPeriod, null)
        {
            // Kept as raw text; it is parsed only when GetCompanyMissionsIds is called.
            this.CompanyMissionsIdsStr = companyMissionsIdsStr;
            this.CompanyId = companyId;
        }

        /// <summary>
        /// JSON text whose keys are Guids and whose values are Guid arrays, read back through
        /// GetCompanyMissionsIds.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string CompanyMissionsIdsStr { get; set; }

        [DataMember(IsRequired = false)]
        public Guid? CompanyId { get; set; }

        /// <summary>
        /// Deserializes the JSON again on every call, so callers get a fresh dictionary each time.
        /// Only null takes the empty-dictionary branch; any other string, including an empty one,
        /// goes to the deserializer. For example, a map of one company Guid to a two-element Guid
        /// array yields a dictionary with one key whose list holds two ids.
        /// </summary>
        public Dictionary<Guid, List<Guid>> GetCompanyMissionsIds()
        {
            if (this.CompanyMissionsIdsStr != null)
                return this.CompanyMissionsIdsStr.FromSerializedString<Dictionary<Guid, List<Guid>>>(SerializationType.Json);
            else
                return new Dictionary<Guid, List<Guid>>();
        }
    }

    /// <summary>
    /// Mission filters extended with a company id and a company name-or-code search string.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class PartnerMissionFilters : MissionFilters
    {
        /// <summary>
        /// Arguments are reordered on the way to the base: this constructor takes userId before
        /// companyId and missionIdShortSubstring, but the base receives missionIdShortSubstring
        /// before userId. Keep that mapping if parameters are added.
        /// </summary>
        public PartnerMissionFilters(MissionTypeFilter? missionTypeFilter = null, string missionNameSubString = null, DateTime? startDate = null, DateTime? endDate = null, List<MissionState> missionStates = null, Guid? userId = null, Guid? companyId = null, string companyNameOrCodeSubString = null, string missionIdShortSubstring = null, DateFilterType? dateFilterType = null)
            : base(missionTypeFilter, missionNameSubString, startDate, endDate, missionStates, missionIdShortSubstring, userId, dateFilterType)
        {
            this.CompanyNameOrCodeSubString = companyNameOrCodeSubString;
            // The companyId parameter lands in the Company_Id property, and
            // companyNameOrCodeSubString stays on this class only.
            this.Company_Id = companyId;
        }

        /// <summary>
        /// Gets or sets the filter used for "Company.Name" or "Company.Code" fields
        /// </summary>
        [DataMember(IsRequired = false)]
        public string CompanyNameOrCodeSubString { get; set; }
        /// <summary>
        /// Company id criterion, set from the constructor's companyId argument.
        /// </summary>
        [DataMember(IsRequired = false)]
        public Guid? Company_Id { get; set; }
    }



    /// <summary>
    /// A class to group every args that are meant to be used for request on PaymentInstruments
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class PaymentInstrumentFilters
    {
        /// <summary>
        /// Defaults are false for delegated instruments, null user and active state, and All for
        /// the account type.
        /// </summary>
        public PaymentInstrumentFilters(bool getDelegatedPaymentInstrument = false,
                                        Guid? userId = null,
                                        PaymentInstrumentAccountTypeFilter accountType = PaymentInstrumentAccountTypeFilter.All,
                                        bool? isActive = null)
        {
            // Each argument is copied as given, with no checks or conversions.
            this.GetDelegatedPaymentInstrument = getDelegatedPaymentInstrument;
            this.UserId = userId;
            this.AccountType = accountType;
            this.IsActive = isActive;
        }

        [DataMember(IsRequired = false)]
        public bool GetDelegatedPaymentInstrument { get; set; }

        [DataMember(IsRequired = false)]
        public Guid? UserId { get; set; }

        /// <summary>
        /// Non-nullable, so a deserialized message that leaves this member out gets the enum's
        /// default value rather than the constructor's All default.
        /// </summary>
        [DataMember(IsRequired = false)]
        public PaymentInstrumentAccountTypeFilter AccountType { get; set; }

        /// <summary>
        /// Nullable, so null can stand apart from an explicit true or false.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool? IsActive { get; set; }
    }

    /// <summary>
    /// Project that also carries an external id and the extra inputs needed to add a project, such
    /// as validators, tags, groups and child custom field values.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ProjectWithExternalId : Project, IAddProjectInput
    {
        /// <summary>
        /// Leaves every member at its default; used when the object is filled property by property
        /// or deserialized.
        /// </summary>
        public ProjectWithExternalId() { }
        /// <summary>
        /// Full constructor. It normalizes some inputs before storing them, and companyId plays no
        /// part in it.
        /// </summary>
        public ProjectWithExternalId(string projectExternalId, DateTime? startDate, DateTime? endDate, bool hasBillable, string name,
                                      string projectRef, Guid? validatorId, Guid? reviewerId, bool forAllCompany, string clientName,
                                      bool isActive, string payId2, string userIdToAffectDefaultProject, string currency, string zipCode,
                                      string city, string address, string[] groups, DropDownUseType? projectUseType, bool? isBillableDefaultValue, string mileageConfigurationsStr,
                                      Dictionary<string, string> projectExtraData, Dictionary<string, string> descriptionDic = null,
                                      List<ExtendedValidator> projectValidators = null, AssignTagsInput assignTagsInput = null,
                                      Guid? dropDownId = null, Guid? company_Id = null, Guid? iKRates_Id = null, string categoriesIdsStr = null,
                                      string fullNameStructure = null, List<ChildrenCustomFieldValuesDefinition> childrenCustomFieldValues = null)
        {
            this.ExternalId = projectExternalId;
            this.StartDate = startDate;
            this.EndDate = endDate;
            this.HasBillable = hasBillable;
            this.Name = name;
            this.ProjectRef = projectRef;
            this.Validator_Id = validatorId;
            this.Reviewer_Id = reviewerId;
            this.ForAllCompany = forAllCompany;
            // Blank client names are stored as null, so "   " and "" both become null.
            this.ClientName = string.IsNullOrWhiteSpace(clientName) ? null : clientName;
            // Active state goes through SetIsActive here, while the shorter constructor assigns
            // IsActive directly.
            this.SetIsActive(isActive);
            // PayId2 gets the same blank-to-null rule as ClientName.
            this.PayId2 = string.IsNullOrWhiteSpace(payId2) ? null : payId2;
            this.UserIdToAffectDefaultProjectTo = userIdToAffectDefaultProject;
            this.Currency = currency;
            this.ZipCode = zipCode;
            this.City = city;
            this.Address = address;
            this.Groups = groups;
            // Extra data is stored as JSON text only when the dictionary has at least one entry. A
            // null or empty dictionary leaves ExtraData null rather than an empty JSON object.
            this.ExtraData = projectExtraData != null && projectExtraData.Any() ? projectExtraData.ToSerializedString(SerializationType.Json) : null;
            // The description dictionary, which may be null, is handed to SetDescriptionStr rather
            // than stored directly.
            this.SetDescriptionStr(descriptionDic);
            this.ProjectValidators = projectValidators;
            this.AssignTagsInput = assignTagsInput;
            this.CategoriesIdsStr = categoriesIdsStr;
            // The full-name structure goes through SetFullNameStructure instead of a direct
            // assignment.
            this.SetFullNameStructure(fullNameStructure);
            this.IKRates_Id = iKRates_Id;
            // Id is overwritten only when dropDownId has a value. Otherwise it keeps whatever the
            // Project base set. The DropDownId property itself is never set here.
            if (dropDownId.HasValue)
                this.Id = dropDownId.Value;
            this.ProjectUseType = projectUseType;
            this.IsBillableDefaultValue = isBillableDefaultValue;
            this.MileageConfigurationsStr = mileageConfigurationsStr;
            this.ChildrenCustomFieldValues = childrenCustomFieldValues;
        }
        /// <summary>
        /// Shorter constructor that sets only reference, external id, name, active state, tags, use
        /// type, company scope and child values. It skips the blank-to-null handling and leaves
        /// every other member at its default.
        /// </summary>
        public ProjectWithExternalId(string projectReference, string projectExternalId,
                                      string name, bool isActive, AssignTagsInput assignTagsInput, DropDownUseType projectUseType,
                                      bool forAllCompany, List<ChildrenCustomFieldValuesDefinition> childrenCustomFieldValues = null)
        {
            this.ProjectRef = projectReference;
            this.Name = name;
            // Assigned directly, unlike the full constructor, which calls SetIsActive.
            this.IsActive = isActive;
            this.AssignTagsInput = assignTagsInput;
            this.ExternalId = projectExternalId;
            this.ProjectUseType = projectUseType;
            this.ForAllCompany = forAllCompany;
            this.ChildrenCustomFieldValues = childrenCustomFieldValues;
        }

        /// <summary>
        /// With EmitDefaultValue = false, a null value is left out of the serialized message
        /// instead of being written as null.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string UserIdToAffectDefaultProjectTo { get; set; }

        /// <summary>
        /// Validators of this project
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public List<ExtendedValidator> ProjectValidators { get; set; }

        /// <summary>
        /// Tag assignment input carried with the project; it is omitted from output when null.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public AssignTagsInput AssignTagsInput { get; set; }

        /// <summary>
        /// Has no DataMember attribute, so the data contract serializer neither writes nor reads
        /// it. It survives only on objects built in code.
        /// </summary>
        public string[] Groups { get; set; }

        /// <summary>
        /// No constructor sets this; the full constructor copies its dropDownId argument into Id
        /// instead.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public Guid? DropDownId { get; set; }

        /// <summary>
        /// List of child field definitions, omitted from output when null.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public List<ChildrenCustomFieldValuesDefinition> ChildrenCustomFieldValues { get; set; }
    }

    /// <summary>
    /// Pairs the name of a child custom field with the external ids of the values chosen for it.
    /// </summary>
    public class ChildrenCustomFieldValuesDefinition
    {
        /// <summary>
        /// Both arguments are stored as given, with no null checks.
        /// </summary>
        public ChildrenCustomFieldValuesDefinition(string childrenCustomFieldName, IEnumerable<string> childrenCustomFieldValuesExternalIds)
        {
            this.ChildrenCustomFieldName = childrenCustomFieldName;
            this.ChildrenCustomFieldValuesExternalIds = childrenCustomFieldValuesExternalIds;
        }

        public string ChildrenCustomFieldName { get; set; }
        /// <summary>
        /// The sequence reference is stored without being materialized, so a lazy sequence is
        /// evaluated again each time it is enumerated.
        /// </summary>
        public IEnumerable<string> ChildrenCustomFieldValuesExternalIds { get; set; }
    }

    /// <summary>
    /// A class to store all CostCenters from DB (so it contains more data) 
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ProjectInDb : Project, IWithCompanyId
    {
        /// <summary>
        /// Non-nullable and without EmitDefaultValue = false, so it is always written, even as
        /// Guid.Empty.
        /// </summary>
        [DataMember]
        public Guid Company_Id { get; set; }
    }

    /// <summary>
    /// Project row plus the StartTime and EndTime bounds of one historical version.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ProjectInDbHistory : ProjectInDb, IWithStartTimeAndEndTime
    {
        [DataMember]
        public DateTime StartTime { get; set; }
        [DataMember]
        public DateTime EndTime { get; set; }
    }

    /// <summary>
    /// Mission paired with the id of one user.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class MissionWithUserId : Mission, IWithUserId
    {
        /// <summary>
        /// Leaves the mission fields and User_Id at their defaults.
        /// </summary>
        public MissionWithUserId()
            : base()
        { }

        /// <summary>
        /// Copies only Name, State, MissionType and Company_Id from the source mission.
        /// Company_Id.Value throws InvalidOperationException when the mission has no company id,
        /// and a null mission throws before the body runs.
        /// </summary>
        public MissionWithUserId(Mission mission, Guid userId)
            : base(mission.Name, mission.State, mission.MissionType, mission.Company_Id.Value)
        {
            this.User_Id = userId;
        }

        /// <summary>
        /// Same copy as the two-argument form, but the mission id is supplied explicitly instead of
        /// being left to the base.
        /// </summary>
        public MissionWithUserId(Mission mission, Guid missionId, Guid userId)
            : base(missionId, mission.Name, mission.State, mission.MissionType, mission.Company_Id.Value)
        {
            this.User_Id = userId;
        }

        /// <summary>
        /// Always serialized; it is set to the userId argument by both copying constructors.
        /// </summary>
        [DataMember]
        public Guid User_Id { get; set; }
    }

    /// <summary>
    /// User-linked mission with a validity interval and the name of whoever last changed it, as
    /// read from a history source.
    /// </summary>
    public class MissionHistory : MissionWithUserId, IWithStartTimeAndEndTime
    {
        [DataMember]
        public DateTime StartTime { get; set; }

        [DataMember]
        public DateTime EndTime { get; set; }

        [DataMember]
        public string LastChangedBy { get; set; }
    }

    #region Tags
    /// <summary>
    /// Criteria for tag queries. Each constructor sets a different subset, and unset members stay
    /// null or false.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class TagFilters
    {
        /// <summary>
        /// Main constructor. The element and tag id lists are required arguments but may be null;
        /// all other criteria are optional.
        /// </summary>
        public TagFilters(List<Guid> elementIds, List<Guid> tagsIds,
                           bool? isActive = null, IDictionary<PayIdType, string> tagPayIdsDefinition = null, string name = null, TagTypeEnum? tagType = null,
                           TagUseTypeEnum? useType = null, TagVisibleToEnums? visibleTo = null,
                           TagUserTypeEnums? usedBy = null, TagUseTypeEnum? tagUseTypeToExclude = null, bool bringDeletedItems = false)
        {
            this.ElementIds = elementIds;
            this.TagsIds = tagsIds;
            this.TagPayIdsDefinition = tagPayIdsDefinition;
            this.IsActive = isActive;
            this.Name = name;
            this.TagType = tagType;
            this.UseType = useType;
            this.UsedBy = usedBy;
            this.VisibleTo = visibleTo;
            this.TagUseTypeToExclude = tagUseTypeToExclude;
            this.BringDeletedItems = bringDeletedItems;
        }

        /// <summary>
        /// Filters on active state alone.
        /// </summary>
        public TagFilters(bool? isActive)
        {
            this.IsActive = isActive;
        }

        /// <summary>
        /// Filters on tag type alone.
        /// </summary>
        public TagFilters(TagTypeEnum? tagType)
        {
            this.TagType = tagType;
        }

        /// <summary>
        /// Filters on tag type and active state together.
        /// </summary>
        public TagFilters(TagTypeEnum? tagType, bool? isActive)
        {
            this.TagType = tagType;
            this.IsActive = isActive;
        }

        /// <summary>
        /// Filters on tag names alone; the sequence is stored as given.
        /// </summary>
        public TagFilters(IEnumerable<string> tagNames)
        {
            this.TagNames = tagNames;
        }

        /// <summary>
        /// Delegates to the main constructor with isActive set to true. The default filter
        /// therefore asks for active tags, with no ids and with deleted items excluded.
        /// </summary>
        public TagFilters()
             : this(null, null, true, null)
        { }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public List<Guid> ElementIds { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public List<Guid> TagsIds { get; set; }

        /// <summary>
        /// No constructor sets this, so callers must assign it after construction.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public List<Guid> TagsIdsToIgnore { get; set; }

        /// <summary>
        /// Unlike its neighbours, this member lacks EmitDefaultValue = false, so a null active
        /// state is written out explicitly.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool? IsActive { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public IDictionary<PayIdType, string> TagPayIdsDefinition { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string Name { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public TagTypeEnum? TagType { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public TagUseTypeEnum? UseType { get; set; }

        /// <summary>
        /// Because EmitDefaultValue is false, a false value is left out of the message, and a
        /// reader gets false by default anyway.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public bool BringDeletedItems { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public TagUseTypeEnum? TagUseTypeToExclude { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public TagUserTypeEnums? UsedBy { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public TagVisibleToEnums? VisibleTo { get; set; }

        /// <summary>
        /// Sequence of names, set only by the IEnumerable&lt;string&gt; constructor.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public IEnumerable<string> TagNames { get; set; }
    }
    #endregion

    /// <summary>
    /// Invoice filters with extra user, mission, pay id and accounting period criteria used for
    /// transaction exports.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class TransactionFiltersForExport : InvoiceFilters
    {
        [DataMember(IsRequired = false)]
        public List<Guid> UserIds { get; set; }

        [DataMember(IsRequired = false)]
        public List<Guid> MissionIds { get; set; }

        [DataMember(IsRequired = false)]
        public string MissionNameSubString { get; set; }

        [DataMember(IsRequired = false)]
        public string MissionIdShortSubstring { get; set; }

        [DataMember(IsRequired = false)]
        public List<MissionState> MissionStates { get; set; }

        [DataMember(IsRequired = false)]
        public string PayId2 { get; set; }

        [DataMember(IsRequired = false)]
        public string AccountingPeriod { get; set; }

        /// <summary>
        /// Decides whether a transaction query must join user data by checking three things in
        /// order: a Manager caller, a Lucene query that mentions the user or login tables, or any
        /// non-blank owner field or PayId2. The first match returns true. Lists such as UserIds or
        /// MissionStates never force the join on their own.
        /// </summary>
        public override bool NeedsUsersJoin(UserFunction? userFunction)
        {
            // A null userFunction compares unequal to Manager, so it falls through to the next
            // checks.
            if (userFunction == UserFunction.Manager)
            {
                return true;
            }

            // string.Contains is an ordinal, case-sensitive match, so a query mentioning
            // "UsersTable" triggers the join but "userstable" does not.
            if (!string.IsNullOrEmpty(this.LuceneQuery)
                && (this.LuceneQuery.Contains("UsersTable")
                    || this.LuceneQuery.Contains("LoginsTable")))
            {
                return true;
            }

            // Whitespace-only values count as absent. For example, OwnerMail "  " with every pay
            // id empty does not force the join, while OwnerPayId3 "A1" alone does.
            if (!string.IsNullOrWhiteSpace(this.OwnerMail)
                || !string.IsNullOrWhiteSpace(this.OwnerPayId)
                || !string.IsNullOrWhiteSpace(this.OwnerPayId2)
                || !string.IsNullOrWhiteSpace(this.OwnerPayId3)
                || !string.IsNullOrWhiteSpace(this.OwnerPayId4)
                || !string.IsNullOrWhiteSpace(this.OwnerPayId5)
                || !string.IsNullOrWhiteSpace(this.OwnerPayId6)
                || !string.IsNullOrWhiteSpace(this.PayId2))
            {
                return true;
            }

            // Reached only when no manager caller, no table reference in the query and no owner or
            // PayId2 criterion is present.
            return false;
        }
    }

    #region user/login

    /// <summary>
    /// A class designed to group some params for more clarity of use
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class UserEventFilters : DateFilters
    {
        /// <summary>
        /// startPeriod and endPeriod go to the DateFilters base; every other argument is copied
        /// onto this class unchanged.
        /// </summary>
        public UserEventFilters(Guid? user_Id = null, UserEventType? userEventType = null,
                                 UserEventSource? userEventSource = null, Guid? caller_Id = null, DateTime? startPeriod = null,
                                 DateTime? endPeriod = null, List<Guid> userIds = null, List<UserEventType> userEventsType = null,
                                 UserState? userState = null)
            : base(startPeriod, endPeriod)
        {
            this.User_Id = user_Id;
            this.UserEventType = userEventType;
            this.UserEventSource = userEventSource;
            this.Caller_Id = caller_Id;
            this.UserIds = userIds;
            this.UserEventsType = userEventsType;
            this.UserState = userState;
        }

        /// <summary>
        /// A single user id criterion, kept apart from the UserIds list.
        /// </summary>
        [DataMember(IsRequired = false)]
        public Guid? User_Id { get; set; }

        [DataMember(IsRequired = false)]
        public UserEventType? UserEventType { get; set; }

        [DataMember(IsRequired = false)]
        public UserEventSource? UserEventSource { get; set; }

        [DataMember(IsRequired = false)]
        public Guid? Caller_Id { get; set; }

        [DataMember(IsRequired = false)]
        public List<Guid> UserIds { get; set; }

        /// <summary>
        /// List of event types, kept apart from the single UserEventType member.
        /// </summary>
        [DataMember(IsRequired = false)]
        public List<UserEventType> UserEventsType { get; set; }

        [DataMember(IsRequired = false)]
        public UserState? UserState { get; set; }
    }

    /// <summary>
    /// A class designed to group some params for more clarity of use
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class UserFilters : DateFilters
    {
        /// <summary>
        /// startDate and endDate go to the DateFilters base. The remaining arguments are copied one
        /// to one, and the assignments follow a different order than the parameter list, so match
        /// them by name when editing.
        /// </summary>
        public UserFilters(Guid? userId = null, string userFirstNameSubString = null,
                    string userLastNameSubString = null, DateTime? startDate = null, DateTime? endDate = null,
                    string userMailSubString = null, string userPayIdSubString = null, string userPayId2SubString = null,
                    string userPayId3SubString = null, string userPayId4SubString = null, string userPayId5SubString = null, string userPayId6SubString = null,
                    string userMailOrNameSubString = null, string userMailOrNameOrPayIdSubString = null,
                    UserType? userType = null, UserState? userState = null,
                    Guid? reviewerId = null, string reviewerNameSubString = null, Guid? managerId = null,
                    string managerNameSubString = null,
                    List<string> listTagDefinitionStr = null,
                    List<Guid> listTagsWithSimpleTag = null,
                    List<Guid> listSimpleTag = null,
                    List<Guid> userIds = null,
                    List<string> userMails = null,
                    FilterUsersByCards? filterUsersByCards = null,
                    bool? showUsersCards = null,
                    bool? shouldUseEventsDate = null)
             : base(startDate, endDate)
        {

            this.User_Id = userId;
            this.UserFirstNameSubString = userFirstNameSubString;
            this.UserLastNameSubString = userLastNameSubString;
            this.UserMailOrNameSubString = userMailOrNameSubString;
            this.UserMailSubString = userMailSubString;
            this.UserPayIdSubString = userPayIdSubString;
            this.UserPayId2SubString = userPayId2SubString;
            this.UserPayId3SubString = userPayId3SubString;
            this.UserPayId4SubString = userPayId4SubString;
            this.UserPayId5SubString = userPayId5SubString;
            this.UserPayId6SubString = userPayId6SubString;
            this.UserMailOrNameOrPayIdSubString = userMailOrNameOrPayIdSubString;
            this.UserType = userType;
            this.UserState = userState;
            this.Manager_Id = managerId;
            this.ManagerNameSubString = managerNameSubString;
            this.Reviewer_Id = reviewerId;
            this.ReviewerNameSubString = reviewerNameSubString;
            this.ListTagDefinitionStr = listTagDefinitionStr;
            this.ListTagsWithSimpleTag = listTagsWithSimpleTag;
            this.ListSimpleTag = listSimpleTag;
            this.UserIds = userIds;
            this.UserMails = userMails;
            this.FilterUsersByCards = filterUsersByCards;
            this.ShowUsersCards = showUsersCards;
            this.ShouldUseEventsDate = shouldUseEventsDate;
        }

        /// <summary>
        /// Set by no constructor. The initializer gives false for objects built in code, and a
        /// deserialized object without the member also ends up false.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool FiltrerOnUserPayId6Empty { get; set; } = false;

        #region Filters

        /// <summary>
        /// A single user id, kept apart from the UserIds list below.
        /// </summary>
        [DataMember(IsRequired = false)]
        public Guid? User_Id { get; set; }

        [DataMember(IsRequired = false)]
        public string UserFirstNameSubString { get; set; }
        [DataMember(IsRequired = false)]
        public string UserLastNameSubString { get; set; }
        [DataMember(IsRequired = false)]
        public string UserMailSubString { get; set; }
        [DataMember(IsRequired = false)]
        public string UserPayIdSubString { get; set; }
        [DataMember(IsRequired = false)]
        public string UserPayId2SubString { get; set; }
        [DataMember(IsRequired = false)]
        public string UserPayId3SubString { get; set; }
        [DataMember(IsRequired = false)]
        public string UserPayId4SubString { get; set; }
        [DataMember(IsRequired = false)]
        public string UserPayId5SubString { get; set; }
        [DataMember(IsRequired = false)]
        public string UserPayId6SubString { get; set; }
        // Used to filter on either UserFirstNameSubString or UserLastNameSubString or UserMailSubString
        [DataMember(IsRequired = false)]
        public string UserMailOrNameSubString { get; set; }
        // Used to filter on either UserFirstNameSubString or UserLastNameSubString or UserMailSubString or UserPayIdSubString
        [DataMember(IsRequired = false)]
        public string UserMailOrNameOrPayIdSubString { get; set; }

        [DataMember(IsRequired = false)]
        public UserType? UserType { get; set; }
        [DataMember(IsRequired = false)]
        public UserState? UserState { get; set; }
        [DataMember(IsRequired = false)]
        public Guid? Manager_Id { get; set; }
        [DataMember(IsRequired = false)]
        public string ManagerNameSubString { get; set; }
        [DataMember(IsRequired = false)]
        public Guid? Reviewer_Id { get; set; }
        [DataMember(IsRequired = false)]
        public string ReviewerNameSubString { get; set; }

        /// <summary>
        /// Tag definitions as strings, kept separate from the two Guid-based tag lists that follow.
        /// </summary>
        [DataMember(IsRequired = false)]
        public List<string> ListTagDefinitionStr { get; set; }

        [DataMember(IsRequired = false)]
        public List<Guid> ListTagsWithSimpleTag { get; set; }

        [DataMember(IsRequired = false)]
        public List<Guid> ListSimpleTag { get; set; }

        [DataMember(IsRequired = false)]
        public List<Guid> UserIds { get; set; }

        [DataMember(IsRequired = false)]
        public List<string> UserMails { get; set; }

        [DataMember(IsRequired = false)]
        public FilterUsersByCards? FilterUsersByCards { get; set; }

        [DataMember(IsRequired = false)]
        public bool? ShowUsersCards { get; set; }

        /// <summary>
        /// Nullable flag, so an unset value can be told apart from an explicit false.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool? ShouldUseEventsDate { get; set; }
        #endregion

        /// <summary>
        /// True when a filter reads login data: first name, last name, mail, the combined
        /// mail/name search, the combined mail/name/pay id search, or a non-empty UserMails list.
        /// The pay id substrings are not checked here, so they add no login join.
        /// </summary>
        public bool NeedsLoginTable()
        {
            // Whitespace-only text counts as absent. For example, UserFirstNameSubString " " alone
            // returns false here, while UserMailSubString "an" returns true.
            if (!string.IsNullOrWhiteSpace(this.UserFirstNameSubString) ||
                !string.IsNullOrWhiteSpace(this.UserLastNameSubString) ||
                !string.IsNullOrWhiteSpace(this.UserMailSubString) ||
                !string.IsNullOrWhiteSpace(this.UserMailOrNameSubString) ||
                !string.IsNullOrWhiteSpace(this.UserMailOrNameOrPayIdSubString))
            {
                return true;
            }
            // Reached only when every text criterion is blank; the UserMails list alone can still
            // require the login table.
            if (!this.UserMails.IsNullOrEmpty())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True when either a manager id or a non-blank manager name search is present. For
        /// example, ManagerNameSubString "  " with no Manager_Id returns false.
        /// </summary>
        public bool NeedsManagerJoin()
        {
            if (this.Manager_Id.HasValue || !string.IsNullOrWhiteSpace(this.ManagerNameSubString))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same rule as NeedsManagerJoin applied to the reviewer fields: a Reviewer_Id value or a
        /// non-blank ReviewerNameSubString requires the reviewer join.
        /// </summary>
        public bool NeedsReviewerJoin()
        {
            if (this.Reviewer_Id.HasValue || !string.IsNullOrWhiteSpace(this.ReviewerNameSubString))
            {
                return true;
            }

            return false;
        }
    }

    #endregion
}
