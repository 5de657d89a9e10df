/*
 * Shared enumerations and three delegate types for the model: mission, rule, tag, payment,
 * vehicle, validation, login and sign-up states, filters and kinds. None of it has behaviour, so
 * the numbers and names are the contract. Many enums give one value several names, and
 * Enum.ToString on such a value may return any of them, so compare values rather than names.
 * Adding a member in the middle of an implicitly numbered enum shifts every later value, and
 * renaming a member of a [DataContract] enum changes its serialized name.
 */
using Bratera.Service.Common.Model;
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Numbered by position from Warning 0 to FakeInvoice 3.
    /// </summary>
    public enum NotificationType
    {
        [EnumMember]
        Warning,
        [EnumMember]
        Error,
        [EnumMember]
        Alert,
        [EnumMember]
        FakeInvoice,
    }

    /// <summary>
    /// Handlers get no arguments, so a listener learns only that something changed and must reread
    /// the model itself.
    /// </summary>
    public delegate void NotifyModelChangedEventHandler();

    /// <summary>
    /// Explicit numbers 0 to 5. Personal, Travel and Trip add no values: Personal equals Default
    /// (1), and Travel and Trip equal TravelAgencyImport (2); none of the three carries
    /// [EnumMember].
    /// </summary>
    public enum MissionType
    {
        [EnumMember]
        UserCreated = 0,
        [EnumMember]
        Default = 1,
        [EnumMember]
        TravelAgencyImport = 2,
        [EnumMember]
        Advance = 3,
        [EnumMember]
        MissionOrder = 4,
        [EnumMember]
        Report = 5,
        Personal = Default,
        Travel = TravelAgencyImport,
        Trip = TravelAgencyImport,
    }

    /// <summary>
    /// Numbers 0 to 8 are explicit. The lowercase none equals None (0), so a case-sensitive
    /// Enum.Parse accepts both spellings.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum MissionStateFilter
    {
        [EnumMember]
        None = 0,
        [EnumMember]
        Active = 1,
        [EnumMember]
        Submitted = 2,
        [EnumMember]
        Rejected = 3,
        [EnumMember]
        Closed = 4,
        [EnumMember]
        Validated = 5,
        [EnumMember]
        InValidation = 6,
        [EnumMember]
        ValidatedAndExported = 7,
        [EnumMember]
        Canceled = 8,
        none = None,
    }

    /// <summary>
    /// The values are spaced like bits (0, 2, 4, 8, 16, 32), but the enum has no [Flags] and
    /// UserCreatedMission is 0, so a mask test such as (x &amp; UserCreatedMission) != 0 never
    /// succeeds; only equality tells the members apart.
    /// </summary>
    public enum MissionTypeFilter
    {
        [EnumMember]
        UserCreatedMission = 0,
        [EnumMember]
        UserCreatedAndDefaultMission = 2,
        [EnumMember]
        Advance = 4,
        [EnumMember]
        MissionOrder = 8,
        [EnumMember]
        AllMissionsExceptDefault = 16,
        [EnumMember]
        All = 32
    }

    /// <summary>
    /// Numbered 0 to 7 by position and not [Flags]: Europe | EuropeanUnion is 0 | 1 = 1, which is
    /// just EuropeanUnion, so one value names one region.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum RegionsEnum
    {
        [EnumMember]
        Europe,
        [EnumMember]
        EuropeanUnion,
        [EnumMember]
        NorthAmerica,
        [EnumMember]
        Africa,
        [EnumMember]
        Asia,
        [EnumMember]
        Latam,
        [EnumMember]
        Mena,
        [EnumMember]
        DOM // Départements d'Outre-Mer
    }

    /// <summary>
    /// Values count quarter turns to the right. Rotation180 is 2 × 90°, and LeftRotation 3 is 270°
    /// to the right, the same as 90° to the left, so value × 90 gives the angle.
    /// </summary>
    public enum RotationAngleEnum
    {
        None = 0,
        RightRotation = 1,
        Rotation180 = 2,
        LeftRotation = 3
    }

    /// <summary>
    /// Both values are explicit, so members added at the end keep these numbers.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum PartnerRequestSource
    {
        [EnumMember]
        Orange = 0,
        [EnumMember]
        AppDirect = 1
    }


    /// <summary>
    /// Explicit Silver 0, Gold 1 and Premium 2, so a numeric comparison ranks them in that order.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum PartnerOfferType
    {
        [EnumMember]
        Silver = 0,
        [EnumMember]
        Gold = 1,
        [EnumMember]
        Premium = 2
    }

    /// <summary>
    /// Distinct from VatRegimeEnum below, though both use 0 and 1; a cast from one to the other
    /// turns AtCollection into SubjectToVAT.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum VatRegime
    {
        [EnumMember]
        AtCollection = 0,
        [EnumMember]
        Debit = 1
    }

    public enum VatRegimeEnum
    {
        [EnumMember]
        SubjectToVAT = 0,
        [EnumMember]
        NotSubjectToVAT = 1
    }


    /// <summary>
    /// ExpiredOrExpiresInXDays is 0 and the default. The enum has no [Flags], so it is not the
    /// bitwise union of Expired (1) and OfferExpiresInXDays (2), which would be 3.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum OfferFilterStates
    {
        [EnumMember]
        ExpiredOrExpiresInXDays = 0,
        [EnumMember]
        Expired = 1,
        [EnumMember]
        OfferExpiresInXDays = 2
    }

    /// <summary>
    /// The four bank-account fields, numbered 0 to 3 by position.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum UserBankAccountFieldsEnum
    {
        [EnumMember] RIB,
        [EnumMember] BIC,
        [EnumMember] IBAN,
        [EnumMember] Currency
    }

    /// <summary>
    /// Personal is 2 because implicit numbering continues from Professional (1). Corporate and
    /// CorporatePaymentInstrument both equal Professional, so all three names compare equal.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum PaymentInstrumentAccountType
    {
        [EnumMember] None,
        [EnumMember] Professional,
        [EnumMember] Personal,
        [EnumMember] Corporate = Professional,
        [EnumMember] CorporatePaymentInstrument = Professional,
    }

    /// <summary>
    /// Has its own numbering: All 0, Professional 1, ProfessionalAndNone 2. A cast from
    /// PaymentInstrumentAccountType turns None (0) into All and Personal (2) into
    /// ProfessionalAndNone; the two enums line up only at 1.
    /// </summary>
    public enum PaymentInstrumentAccountTypeFilter
    {
        [EnumMember] All,
        [EnumMember] Professional,
        [EnumMember] ProfessionalAndNone
    }

    /// <summary>
    /// Explicit numbers with a gap: 0 to 7, then 99 and 100; any value from 8 to 98 names no
    /// member.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum PaymentInstrumentType
    {
        [EnumMember]
        Cash = 0,
        [EnumMember]
        Card = 1,
        [EnumMember]
        Check = 2,
        [EnumMember]
        EWallet = 3,
        [EnumMember]
        Coupon = 4,
        [EnumMember]
        Wire = 5,
        [EnumMember]
        Bank = 6,
        /// <summary>
        /// Advance keeps its [EnumMember] and its number 7 alongside OpenApiIgnoreEnum.
        /// </summary>
        [OpenApiIgnoreEnum]
        [EnumMember]
        Advance = 7,

        [EnumMember]
        Other = 99,
        [EnumMember]
        Flickr = 100,
    }
    
    /// <summary>
    /// Flags with no zero member: Employee | Validator is 3, and default(TagVisibleToEnums), which
    /// is 0, has no name.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    [Flags]
    public enum TagVisibleToEnums
    {
        [EnumMember]
        Employee = 1,
        [EnumMember]
        Validator = 2
    }

    /// <summary>
    /// Weekly 0, Monthly 1 and Yearly 2, numbered by position.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum SubscriptionTypeEnum
    {
        [EnumMember] Weekly,
        [EnumMember] Monthly,
        [EnumMember] Yearly
    }

    /// <summary>
    /// One bit per use, starting at 0x2, so bit 0x1 has no member and neither does 0. A tag used
    /// for invoices and mileage is Invoice | Mileage = 0x2 | 0x4 = 6.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    [Flags]
    public enum TagUseTypeEnum
    {
        [EnumMember]
        Invoice = 0x00000002,
        [EnumMember]
        Mileage = 0x00000004,
        [EnumMember]
        Purchase = 0x00000008,
        [EnumMember]
        Subscription = 0x00000010,
        [EnumMember]
        Mission = 0x00000020,
        [EnumMember]
        User = 0x00000040,
        [EnumMember]
        Balance = 0x00000080,
        [EnumMember]
        [OpenApiIgnoreEnum]
        AdvancePaid = 0x00000100,
        [EnumMember]
        [OpenApiIgnoreEnum]
        AdvanceClosed = 0x00000200
    }

    /// <summary>
    /// Explicit 0 to 6. Error is Mandatory (0) and FlatRate is ReimbursableByFlatRate (3), so an
    /// unset field, 0, reads as Mandatory.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum RuleType
    {
        [EnumMember]
        Mandatory = 0,
        [EnumMember]
        Warning = 1,
        [EnumMember]
        ReimbursableByCeiling = 2,
        [EnumMember]
        ReimbursableByFlatRate = 3,
        [EnumMember]
        Rest = 4,
        [EnumMember]
        InvoiceSetting = 5,
        [EnumMember]
        ValueToReimburse = 6,
        Error = Mandatory,
        FlatRate = ReimbursableByFlatRate,
    }

    /// <summary>
    /// Starts at 1, so default(ValueOperators), which is 0, names no operator.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum ValueOperators
    {
        [EnumMember]
        EqualTo = 1,
        [EnumMember]
        GreaterOrEqualsTo = 2,
        [EnumMember]
        LowerOrEqualsTo = 3
    }

    /// <summary>
    /// Explicit 0 to 2, so Km (0) is the default value.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum RuleUnitEnum
    {
        [EnumMember]
        Km = 0,
        [EnumMember]
        Mi = 1,
        [EnumMember]
        Amount = 2
    }

    /// <summary>
    /// Invoice is only another name for Invoices (0).
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum RuleElementType
    {
        [EnumMember]
        Invoices = 0,
        [EnumMember]
        VirtualCards = 1,
        Invoice = Invoices,
    }

    /// <summary>
    /// InvoiceValueToReimburse is 0, so it is what an unset field holds.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum RuleCumulationTypeEnum
    {
        [EnumMember]
        InvoiceValueToReimburse = 0,
        [EnumMember]
        InvoiceValue = 1
    }

    /// <summary>
    /// Flags: Validator | Accountant is 3. There is no zero member, so an empty set has no name.
    /// </summary>
    [Flags]
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum TagUserTypeEnums
    {
        [EnumMember]
        Validator = 0x00000001,
        [EnumMember]
        Accountant = 0x00000002
    }


    /// <summary>
    /// None is a zero flag and Backend | Web is 3. HasFlag(PlatformTypes.None) returns true for
    /// every value, so None can only be tested by equality.
    /// </summary>
    [Flags]
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum PlatformTypes
    {
        [EnumMember]
        None = 0,
        [EnumMember]
        Backend = 0x00000001,
        [EnumMember]
        Web = 0x00000002
    }

    /// <summary>
    /// Tag is 1 and SimpleTag is 2, so the default, 0, names neither.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum TagTypeEnum
    {
        [EnumMember]
        Tag = 1,
        [EnumMember]
        SimpleTag = 2
    }

    /// <summary>
    /// Default is 0, so an unset field reads as Default.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum WorkflowTypeEnum
    {
        [EnumMember]
        Default = 0,
        [EnumMember]
        WithReviewer = 1,
        [EnumMember]
        ApproveReject = 2,
    }


    /// <summary>
    /// Spaced by tens (0, 10, 20, 30, 40), which leaves unused numbers between the states; Pending
    /// (0) is the default.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum PaymentState
    {
        [EnumMember]
        Pending = 0,
        [EnumMember]
        Cleared = 10,
        [EnumMember]
        Rejected = 20,
        [EnumMember]
        Temporary = 30,
        [EnumMember]
        Released = 40
    }

    /// <summary>
    /// Numbered 0 to 4 by position, so SuppliersMapped (4) compares above Disconnected (3): numeric
    /// order is only declaration order.
    /// </summary>
    public enum QuickBooksIntegrationSteps
    {
        [EnumMember]
        Connected,
        [EnumMember]
        CategoriesMapped,
        [EnumMember]
        UsersMapped,
        [EnumMember]
        Disconnected,
        [EnumMember]
        SuppliersMapped
    }

    /// <summary>
    /// Converts valueToConvert from fromCurrency. The target currency is not a parameter, so each
    /// delegate instance fixes it.
    /// </summary>
    public delegate decimal ValueConverterToSpecificCurrency(decimal valueToConvert, string fromCurrency);

    /// <summary>
    /// Implicit 0 to 13, with None (0) as the default. These are single sources, not flags.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum UserEventSource
    {
        [EnumMember]
        None,
        [EnumMember]
        FromWeb,
        [EnumMember]
        FromMobile,
        [EnumMember]
        FromBackend,
        [EnumMember]
        FromAPI,
        [EnumMember]
        FromAutoImport,
        [EnumMember]
        FromPartner,
        [EnumMember]
        FromOrange,
        [EnumMember]
        FromAppDirect,
        [EnumMember]
        FromCegid,
        [EnumMember]
        FromAutoExport,
        [EnumMember]
        FromReseller,
        [EnumMember]
        FromImport,
        [EnumMember]
        FromTeams
    }

    /// <summary>
    /// InProgress and Success are aliases for 0 and 1. SyncInProgress (2), SyncPending (3) and
    /// Waiting (4) have no alias.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum PaymentOcrReceiptState
    {
        [EnumMember]
        ReceiptIsProcessing,
        [EnumMember]
        ReceiptDoneProcessing,
        [EnumMember]
        SyncInProgress,
        [EnumMember]
        SyncPending,
        [EnumMember]
        Waiting,
        InProgress = ReceiptIsProcessing,
        Success = ReceiptDoneProcessing,
    }

    /// <summary>
    /// Explicit numbers with 1 unused: None 0, then Submit 2 up to Approve 17, the highest.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum OperationType
    {
        [EnumMember]
        None = 0,
        [EnumMember]
        Submit = 2,
        [EnumMember]
        Reject = 3,
        [EnumMember]
        Validate = 4,
        [EnumMember]
        Close = 5,
        [EnumMember]
        ValidateAndExport = 6,
        /// <summary>
        /// Every member from Reimburse (7) to Recall (16) carries OpenApiIgnoreEnum beside
        /// [EnumMember]; Approve (17) has [EnumMember] alone.
        /// </summary>
        [OpenApiIgnoreEnum]
        [EnumMember]
        Reimburse = 7,
        [OpenApiIgnoreEnum]
        [EnumMember]
        ValidatedByAccountant = 8,
        [OpenApiIgnoreEnum]
        [EnumMember]
        Tag = 9,
        [OpenApiIgnoreEnum]
        [EnumMember]
        CloseAndTag = 10,
        [OpenApiIgnoreEnum]
        [EnumMember]
        Disable = 11,
        [OpenApiIgnoreEnum]
        [EnumMember]
        Cancel = 12,
        [OpenApiIgnoreEnum]
        [EnumMember]
        MultiEdit = 13,
        [OpenApiIgnoreEnum]
        [EnumMember]
        MultiDuplication = 14,
        [OpenApiIgnoreEnum]
        [EnumMember]
        Expire = 15,
        [OpenApiIgnoreEnum]
        [EnumMember]
        Recall = 16,
        [EnumMember]
        Approve = 17,
    }

    /// <summary>
    /// Implicit 0 to 6 with None (0) as the default. It is not [Flags], so Weekends (5) | Weekdays
    /// (6) gives 7, which names no member.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum PeriodType
    {
        [EnumMember]
        None,
        [EnumMember]
        BeforeSelectedDate,
        [EnumMember]
        AfterSelectedDate,
        [EnumMember]
        Between,
        [EnumMember]
        Outside,
        [EnumMember]
        Weekends,
        [EnumMember]
        Weekdays
    }

    /// <summary>
    /// All is -1, so Disabled, the first implicit member, is 0 and the default. The rest follow:
    /// Active 1, Submitted 2, Approved 3, Rejected 4, Ready 5, ResentToValidation 6, BeingMaintaine
    /// 7.
    /// </summary>
    public enum VehicleState
    {
        [EnumMember]
        All = -1,
        [EnumMember]
        Disabled,
        [EnumMember]
        Active,
        [EnumMember]
        Submitted,
        [EnumMember]
        Approved,
        [EnumMember]
        Rejected,
        [OpenApiIgnoreEnum]
        [EnumMember]
        Ready,
        [EnumMember]
        ResentToValidation,
        [EnumMember]
        BeingMaintaine,
        /// <summary>
        /// Aliases add no states: Denied is Rejected (4), Pending and Requested are Submitted (2),
        /// and Draft is Ready (5).
        /// </summary>
        Denied = Rejected,
        Pending = Submitted,
        Requested = Submitted,
        Draft = Ready,
    }

    /// <summary>
    /// Flags with None at 0; conditions combine by OR, for example WarningRule | RefundException =
    /// 0x4 | 0x10 = 0x14 (20). Each member's text is in a System.ComponentModel.Description
    /// attribute and can be read by reflection.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    [Flags]
    public enum ValidatorSkipConditions
    {
        [EnumMember]
        [System.ComponentModel.Description("No skip conditions")]
        None = 0,
        [EnumMember]
        [System.ComponentModel.Description("Validator will be skipped if there are no broken warning rules with interval")]
        WarningRuleWithInterval = 0x00000001,
        [EnumMember]
        [System.ComponentModel.Description("It should only be applied on project validators!, It means that the selected validator is the last to validate")]
        ShouldBeTheLastValidator = 0x00000002,
        [EnumMember]
        [System.ComponentModel.Description("Validator will be skipped if there are no broken warning rules")]
        WarningRule = 0x00000004,
        [EnumMember]
        [System.ComponentModel.Description("It should only be applied on project validators!, It means that the selected validator will be skipped for the user's validator in the same level")]
        EmptyLevel = 0x00000008,
        [EnumMember]
        [System.ComponentModel.Description("Validator will be skipped if there are no broken rules with refund exception")]
        RefundException = 0x00000010,
        [EnumMember]
        [System.ComponentModel.Description("Validator will be skipped if there are no broken Warning Rules With Interval (only those selected by the administrator and specified in 'Rules External Ids To Assign') and should have the 'Has Alert Rules By Additional Validator' setting activated")]
        WarningRuleWithIntervalBySelect = 0x00000020,
        [EnumMember]
        [System.ComponentModel.Description("Validator will be skipped if there are no broken Warning Rules (only those selected by the administrator and specified in 'Rules External Ids To Assign') and should have the 'Has Alert Rules By Additional Validator' setting activated")]
        WarningRuleBySelect = 0x00000040
    }

    /// <summary>
    /// TransactionDate (0) is the default date to filter on.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum TransactionDateFilterType
    {
        [EnumMember]
        TransactionDate,
        [EnumMember]
        ImportDate
    }

    /// <summary>
    /// Runs from 1 to 4, so 0 names no user type.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum ValidatorUserType
    {
        [EnumMember]
        BrateraUser = 1,
        [EnumMember]
        PartnerUser = 2,
        [EnumMember]
        APIUser = 3,
        [EnumMember]
        MicrosoftTeamsUser = 4
    }

    /// <summary>
    /// Explicit 0, 1, 9 and 10; the numbers 2 to 8 are unused, and Future (10) is the highest.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum TransactionIntegrationState
    {
        [EnumMember]
        Pending = 0,
        [EnumMember]
        Integrated = 1,
        [EnumMember]
        Rejected = 9,
        [EnumMember]
        Future = 10
    }

    /// <summary>
    /// Implicit 0 to 12 by position. The web-only variants sit among the others, so each number is
    /// tied to its place: ADFS2_WebOnly is 1 and ADFS2 is 3.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum SSOType
    {
        [EnumMember] AAD,
        [EnumMember] ADFS2_WebOnly,
        [EnumMember] OPENID,
        [EnumMember] ADFS2,
        [EnumMember] SAML2,
        [EnumMember] LDAPS,
        [EnumMember] SAML2_WebOnly,
        [EnumMember] AAD_Intune,
        [EnumMember] SAML2_WebAuthenticator,
        [EnumMember] AAD_WebOnly,
        [EnumMember] OPENID_WebOnly,
        [EnumMember] Medius,
        [EnumMember] Medius_WebOnly
    }

    /// <summary>
    /// Inactive 0 and Active 1 match UserCollectorConnectionState below, but 2 means Expired here
    /// and Deleted there.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum UserDelegatedRelationStatusEnum
    {
        [EnumMember]
        Inactive = 0,
        [EnumMember]
        Active = 1,
        [EnumMember]
        Expired = 2
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum UserCollectorConnectionState
    {
        [EnumMember]
        Inactive = 0,
        [EnumMember]
        Active = 1,
        [EnumMember]
        Deleted = 2
    }

    /// <summary>
    /// All is 0, the default.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum UserDelegationTypeEnum
    {
        [EnumMember]
        All = 0,
        [EnumMember]
        Receiver = 1,
        [EnumMember]
        Giver = 2
    }

    /// <summary>
    /// Success 0, Failure 1, Warning 2, IsTemporaryLogin 3, and Error is Failure. RulesResultState
    /// puts Warning at 1 and Failure at 2, so a cast between the two enums swaps warning and
    /// failure.
    /// </summary>
    public enum ValidationResultState
    {
        Success,
        Failure,
        Warning,
        IsTemporaryLogin,
        Error = Failure,
    }

    /// <summary>
    /// Validator is another name for Manager (2), so the two compare equal.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum UserFunction
    {
        [EnumMember]
        Employee,
        [EnumMember]
        Administrator,
        [EnumMember]
        Manager,
        [EnumMember]
        Accountant,
        Validator = Manager,
    }

    /// <summary>
    /// Default (0) is what an unset value gives.
    /// </summary>
    public enum SsoLandingPage
    {
        Default,
        Invoices,
        NewInvoice,
        Missions,
        FastScan
    }

    public enum TransactionType
    {
        Transaction,
        Fee
    }

    /// <summary>
    /// Success is 0, so an unset result reads as success.
    /// </summary>
    public enum TrySignUpResultState
    {
        Success,
        Failure
    }

    /// <summary>
    /// Each value equals the bound named in the member before it, so it reads as the lowest count
    /// of its band: LessThan50 is 25, the bottom of 25 to 49. No member is 0.
    /// </summary>
    public enum PotentialUsers
    {
        LessThan10 = 1,
        LessThan25 = 10,
        LessThan50 = 25,
        LessThan75 = 50,
        LessThan100 = 75,
        // This value should NOT be changed. This is an overflow value for MobileUtils.ConvertIntToPotentialsUsers
        EqualOrMoreThan100 = 100
    }

    /// <summary>
    /// Implicit 0 to 8. The three long names are aliases for PasswordExpired (6), IsTemporaryLogin
    /// (5) and NotPaid (4).
    /// </summary>
    public enum TryLoginResultState
    {
        Success,
        Offline,
        NoCredentialsAvailable,
        Failure,
        NotPaid,
        IsTemporaryLogin,
        PasswordExpired,
        NotAllowedToUseApp,
        AppRequired,
        CanNotUseAppBecauseThisUserPasswordIsExpiredShouldBeChanged = PasswordExpired,
        CanNotUseAppBecauseThisUserPasswordIsTemporaryShouldBeChanged = IsTemporaryLogin,
        CanNotUseAppBecauseThisUserIsNotOnTrialPeriodAndTheLicencePricingIsStillPairingOrNotYetAvailableButCompanyOwnFeesStayValid = NotPaid,
    }

    /// <summary>
    /// Error is Failure (2), and Success (0) is the default.
    /// </summary>
    public enum RulesResultState
    {
        Success,
        Warning,
        Failure,
        OfflineWarning,
        Unchecked,
        Error = Failure,
    }

    /// <summary>
    /// Five values, 0 to 4. Active, Disabled, Desactivate and Send only rename Enable (0), Disable
    /// (1) and SendToValidation (3).
    /// </summary>
    public enum VehicleButtonType
    {
        Enable,
        Disable,
        Save,
        SendToValidation,
        Add,
        Active = Enable,
        Disabled = Disable,
        Desactivate = Disable,
        Send = SendToValidation,
    }
}
