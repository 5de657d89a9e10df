/*
 * Declares the fixed value sets the expense model exchanges: states, types, use-type bit masks and
 * environment codes. Most enums are DataContract types sharing one contract namespace. Under
 * DataContractSerializer their [EnumMember] members serialize by name, so renaming a member
 * changes the wire form, while renumbering changes any stored integer. Within those DataContract
 * enums, members without [EnumMember] are aliases that reuse another member's value and add no
 * contract names. Enums marked [Flags] give each member its own bit and are combined with bitwise
 * OR. The booking state and expense type enums instead use an empty namespace and fixed uppercase
 * strings.
 */
using System;
using System.Diagnostics.Contracts;
using System.Net.Http;
using System.Numerics;
using System.Runtime.Serialization;
using System.Security.Principal;
using Bratera.Foundations.Globalization;
using Bratera.Foundations.Serialization;
using Bratera.Service.Common.Model;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum BudgetType
    {
        [EnumMember]
        Individual = 0,
        [EnumMember]
        Team = 1
    }

    /// <summary>
    /// Numbering starts at 1, so default(CalculationMethod), the value of an unset field, is 0 and
    /// matches no member; Enum.IsDefined returns false for it.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum CalculationMethod
    {
        [EnumMember]
        Distance = 1,
        [EnumMember]
        Gps = 2,
        [EnumMember]
        Odometer = 3
    }

    /// <summary>
    /// Members are declared out of numeric order (PreSubmitted 5 comes before PendingApproval 1)
    /// and 7 and 8 are unused, so declaration order says nothing about comparisons; no member is 0,
    /// so an unset value names no state.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum CardState
    {
        [EnumMember]
        PreSubmitted = 5,
        [EnumMember]
        PendingApproval = 1,
        [EnumMember]
        Validated = 6,
        [EnumMember]
        Approved = 2,
        [EnumMember]
        Disabled = 3,
        [EnumMember]
        Expired = 4,
        [EnumMember]
        Rejected = 9,
        [EnumMember]
        Absent = 10,
        [EnumMember]
        Reached = 11,
        /// <summary>
        /// PendingValidation and Pending are both 1 and ReadyForUse is 5; because several names
        /// share each value, Enum.ToString may return any of them, so compare values rather than
        /// names.
        /// </summary>
        PendingValidation = PendingApproval,
        Pending = PendingApproval,
        ReadyForUse = PreSubmitted,
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum CardStateEnum
    {
        [EnumMember]
        Active = 0,
        [EnumMember]
        Disabled = 1
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum CardTypeEnum
    {
        [EnumMember]
        CompanyCorporateCard = 0,

        [EnumMember]
        EmployeeCorporateCard = 1,
    }

    /// <summary>
    /// Values step by ten except Bratera at 1, leaving gaps; integer casts from stored data may
    /// land in a gap and yield an undefined member.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum CardType
    {
        [EnumMember]
        Bratera = 1,
        [EnumMember]
        Visa = 10,
        [EnumMember]
        Mastercard = 20,
        [EnumMember]
        Amex = 30,
        [EnumMember]
        Alvonor = 40,
        [EnumMember]
        Swan = 50,
        /// <summary>
        /// Four names share 50 and Virtual shares 40. The names budget and Budget differ only by
        /// case, so a case-insensitive Enum.Parse accepts either. ToString on 50 may return any of
        /// the five names that share it.
        /// </summary>
        BudgetCard = Swan,
        budget = Swan,
        Budget = Swan,
        BudgetInsight = Swan,
        Virtual = Alvonor,
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum EmailNature
    {
        [EnumMember]
        Personal = 0,

        [EnumMember]
        Professional = 1,

        [EnumMember]
        Unknown = 2,

        [EnumMember]
        Invalid = 3,
    }

    /// <summary>
    /// None is 0 and so is the default when no sort is set; the other members step by ten.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum CompaniesOrdersSortBy
    {
        [EnumMember]
        None = 0,
        [EnumMember]
        UpdateDate = 10,
        [EnumMember]
        RequestDate = 20,
        [EnumMember]
        CompletedDate = 30
    }

    /// <summary>
    /// None is 0, so a newly created or unset value reads as None.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum CompanyAttachementState
    {
        [EnumMember]
        None = 0,

        [EnumMember]
        Pending = 1,

        [EnumMember]
        Attached = 2
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum CompanyOrderSource
    {
        [EnumMember]
        FromOrange = 0,
        [EnumMember]
        FromAppDirect = 1
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum CompanyOrderStatus
    {
        [EnumMember]
        Requested = 0,
        [EnumMember]
        Ongoing = 1,
        [EnumMember]
        Completed = 2,
        [EnumMember]
        Rejected = 3
    }

    /// <summary>
    /// Values are listed out of numeric order (12 comes second) and 3 to 7 are unused, so a stored
    /// integer in that range casts to a value with no name.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum CompanyOrderType
    {
        [EnumMember]
        BrateraRegulation = 1,

        [EnumMember]
        BrateraRegulationPlatinium = 12,

        [EnumMember]
        BrateraActiveLicences = 2,

        [EnumMember]
        BrateraTraining = 8,

        [EnumMember]
        BrateraIntegration = 9,

        [EnumMember]
        BrateraSetup = 10,

        [EnumMember]
        BrateraActivesLicencesPlatinium = 11,

        [EnumMember]
        BrateraBI = 13,

        [EnumMember]
        BrateraSupport = 14,

        [EnumMember]
        BrateraSupportDays = 15,

        [EnumMember]
        BrateraSupportHours = 16,

        [EnumMember]
        BrateraEasyStart = 17
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum CorporateDocumentTypeEnum
    {
        [EnumMember]
        File = 0,

        [EnumMember]
        Link = 1,
    }

    public enum CumulTypes
    {
        [EnumMember]
        SameRatePeriod = 0,

        [EnumMember]
        Annual = 1
    }

    /// <summary>
    /// Starts at 1, so the default value 0 matches no field name.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum CustomFieldName
    {
        [EnumMember]
        Report = 1,

        [EnumMember]
        Project = 2,

        [EnumMember]
        Employee = 3,

        [EnumMember]
        Manager = 4,

        [EnumMember]
        MissionOrder = 5,

        [EnumMember]
        Proof = 6,
    }

    /// <summary>
    /// Each member is a single bit starting at 0x0002, so one value can name several uses: Report |
    /// Project is 0x0004 + 0x0010 = 0x0014. No member is 0 or 0x0001, so an empty mask has no name.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    [Flags]
    public enum CustomFieldUseTypeEnum
    {
        [EnumMember]
        Subscription = 0x0002,
        [EnumMember]
        Report = 0x0004,
        [EnumMember]
        Category = 0x0008,
        [EnumMember]
        Project = 0x0010,
        [EnumMember]
        Company = 0x0020,
        [EnumMember]
        PartnerUser = 0x0040,
        [EnumMember]
        BackendUser = 0x0080,
        [EnumMember]
        Invoice = 0x0100,
        [EnumMember]
        Fk = 0x0200,
        [EnumMember]
        Rule = 0x0400,
        [EnumMember]
        User = 0x0800,
        [EnumMember]
        Purchase = 0x1000,
        [EnumMember]
        MissionOrder = 0x2000,
        [EnumMember]
        VirtualCard = 0x4000,
        /// <summary>
        /// The OpenApiIgnoreEnum members still carry [EnumMember], so they remain part of the data
        /// contract and serialize like the rest.
        /// </summary>
        [OpenApiIgnoreEnum]
        [EnumMember]
        InternalContact = 0x8000,
        [OpenApiIgnoreEnum]
        [EnumMember]
        ExternalContact = 0x10000,
        [OpenApiIgnoreEnum]
        [EnumMember]
        PersonalVehicle = 0x20000,
        [OpenApiIgnoreEnum]
        [EnumMember]
        ProfessionalVehicle = 0x40000,
        [OpenApiIgnoreEnum]
        [EnumMember]
        Perdiem = 0x80000,
        /// <summary>
        /// The aliases add no bits: InvoiceItem, CategoryToInvoice, InvoiceForm and
        /// InvoiceProjectCategory are all 0x0100, so testing any of them tests the Invoice bit, and
        /// Mission_Order_Project is the MissionOrder bit 0x2000.
        /// </summary>
        VehiclePersonal = PersonalVehicle,
        VehicleProfessional = ProfessionalVehicle,
        MobileContactEmployee = InternalContact,
        MobileContactExternal = ExternalContact,
        InvoiceItem = Invoice,
        CategoryToInvoice = Invoice,
        InvoiceForm = Invoice,
        InvoiceProjectCategory = Invoice,
        Mission_Order_Project = MissionOrder,
    }

    /// <summary>
    /// One bit per role: Employee | Manager is 3 and all four roles together are 15, and
    /// HasFlag(Manager) on 3 is true.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    [Flags]
    public enum CommentVisibility
    {
        [EnumMember]
        Employee = 1,

        [EnumMember]
        Manager = 2,

        [EnumMember]
        Accountant = 4,

        [EnumMember]
        Administrator = 8,
    }

    /// <summary>
    /// One bit per use, so Invoices | Subscriptions is 1 + 4 = 5.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    [Flags]
    public enum CategoryUseType
    {
        [EnumMember]
        Invoices = 1,
        [EnumMember]
        Purchases = 2,
        [EnumMember]
        Subscriptions = 4,
        [ShowInSwagger("BrateraManagement")]
        [EnumMember]
        Payments = 8,
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum CollectorUseType
    {
        [EnumMember]
        Invoices = 1,
        [EnumMember]
        Purchases = 2,
    }

    public enum DataExtractionType
    {
        [EnumMember]
        Missing = 0,
        [EnumMember]
        Existing = 1,
        [EnumMember]
        All = 2,
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum DisplayedCurrencyForAdministrator
    {
        [EnumMember]
        CompanyCurrency = 0,

        [EnumMember]
        EmployeeCurrency = 1,
    }

    /// <summary>
    /// Its bits do not line up with CustomFieldUseTypeEnum: MissionOrder is 0x0010 here but 0x2000
    /// there, where 0x0010 is Project, so casting a mask between the two changes its meaning
    /// instead of converting it.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    [Flags]
    public enum DropDownUseType
    {
        [EnumMember]
        Invoice = 0x0001,
        [EnumMember]
        Purchase = 0x0002,
        [EnumMember]
        Subscription = 0x0004,
        [EnumMember]
        Advance = 0x0008,
        [EnumMember]
        MissionOrder = 0x0010,
        [EnumMember]
        MileageOnly = 0x0020,
        [EnumMember]
        InvoiceOnly = 0x0040,
        [EnumMember]
        VirtualCard = 0x0080,
        [OpenApiIgnoreEnum]
        [EnumMember]
        PersonalVehicle = 0x0100,
        [OpenApiIgnoreEnum]
        [EnumMember]
        ProfessionalVehicle = 0x0200,
        [OpenApiIgnoreEnum]
        [EnumMember]
        InternalContact = 0x0400,
        [OpenApiIgnoreEnum]
        [EnumMember]
        ExternalContact = 0x0800,
        [EnumMember]
        Perdiem = 0x1000,
        Mission_Order_Project = MissionOrder,
    }

    /// <summary>
    /// Bit 0x01 is unused; all three uses together are 0x02 | 0x04 | 0x08 = 0x0E, which is 14.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    [Flags]
    public enum ExpenseInFutureUseTypeEnum
    {
        [EnumMember]
        Invoice = 0x02,
        [EnumMember]
        Perdiem = 0x04,
        [EnumMember]
        Mileage = 0x08,
    }

    /// <summary>
    /// No explicit values, so None is 0, FeeOut 1 and FeeIn 2; default(FeeTransactionType) is None,
    /// and inserting a member before FeeIn would renumber it.
    /// </summary>
    public enum FeeTransactionType
    {
        None,
        FeeOut,
        FeeIn,
    }

    /// <summary>
    /// UnitTest, Staging and Prod are the only negative values; development slots run from 1 to 12,
    /// with Dev0 at 100 rather than 0. No member is 0, so an unset value names no environment.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum BrateraEnvironment
    {
        [EnumMember]
        UnitTest = -3,
        [EnumMember]
        Staging = -2,
        [EnumMember]
        Prod = -1,
        [EnumMember]
        Dev0 = 100,
        [EnumMember]
        Dev = 1,
        [EnumMember]
        Dev2 = 2,
        [EnumMember]
        Dev3 = 3,
        [EnumMember]
        Dev4 = 4,
        [EnumMember]
        Dev5 = 5,
        [EnumMember]
        Dev6 = 6,
        [EnumMember]
        Dev7 = 7,
        [EnumMember]
        Dev8 = 8,
        [EnumMember]
        Dev9 = 9,
        [EnumMember]
        Dev10 = 10,
        [EnumMember]
        Dev11 = 11,
        [EnumMember]
        Dev12 = 12,
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum EntitySettingsStatus
    {
        [EnumMember]
        All = 0,
        [EnumMember]
        Mapped = 1,
        [EnumMember]
        NotMapped = 2,
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum EntitySettingsType
    {
        [EnumMember]
        Project = 0,
        [EnumMember]
        CustomField = 1,
    }

    /// <summary>
    /// Values run without gaps from 0 to 30, then Undefined jumps to 255. Only InvoiceAndFK,
    /// Report, User and PurchaseOnly lack OpenApiIgnoreEnum, yet every member keeps [EnumMember]
    /// and stays serializable.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum EntityTypeEnum
    {
        [EnumMember]
        InvoiceAndFK = 0,
        [EnumMember]
        Report = 1,
        [OpenApiIgnoreEnum]
        [EnumMember]
        Category = 2,
        [OpenApiIgnoreEnum]
        [EnumMember]
        Project = 3,
        [OpenApiIgnoreEnum]
        [EnumMember]
        Company = 4,
        [OpenApiIgnoreEnum]
        [EnumMember]
        PartnerUser = 5,
        [OpenApiIgnoreEnum]
        [EnumMember]
        BackendUser = 6,
        [OpenApiIgnoreEnum]
        [EnumMember]
        InvoiceOnly = 7,
        [OpenApiIgnoreEnum]
        [EnumMember]
        FkOnly = 8,
        [OpenApiIgnoreEnum]
        [EnumMember]
        Rule = 9,
        [EnumMember]
        User = 10,
        [OpenApiIgnoreEnum]
        [EnumMember]
        CustomFieldValue = 11,
        [OpenApiIgnoreEnum]
        [EnumMember]
        SimpleTag = 12,
        [EnumMember]
        PurchaseOnly = 13,
        [OpenApiIgnoreEnum]
        [EnumMember]
        Vehicule = 14,
        [OpenApiIgnoreEnum]
        [EnumMember]
        PaymentInstrument = 15,
        [OpenApiIgnoreEnum]
        [EnumMember]
        UserBankAccounts = 16,
        [OpenApiIgnoreEnum]
        [EnumMember]
        CompanyBankAccounts = 17,
        [OpenApiIgnoreEnum]
        [EnumMember]
        VehicleAssignment = 18,
        [OpenApiIgnoreEnum]
        [EnumMember]
        Export = 19,
        [OpenApiIgnoreEnum]
        [EnumMember]
        Trip = 20,
        [OpenApiIgnoreEnum]
        [EnumMember]
        Tag = 21,
        [OpenApiIgnoreEnum]
        [EnumMember]
        CustomField = 22,
        [OpenApiIgnoreEnum]
        [EnumMember]
        Contact = 23,
        [OpenApiIgnoreEnum]
        [EnumMember]
        MileageConfiguration = 24,
        [OpenApiIgnoreEnum]
        [EnumMember]
        DelegatedAccess = 25,
        [OpenApiIgnoreEnum]
        [EnumMember]
        VirtualCard = 26,
        [OpenApiIgnoreEnum]
        [EnumMember]
        Transaction = 27,
        [OpenApiIgnoreEnum]
        [EnumMember]
        Booking = 28,
        [OpenApiIgnoreEnum]
        [EnumMember]
        Absence = 29,
        [OpenApiIgnoreEnum]
        [EnumMember]
        MealDetails = 30,
        [OpenApiIgnoreEnum]
        [EnumMember]
        Undefined = 255,
    }

    /// <summary>
    /// Numbering starts at 1 with ProjectRef, so from OwnerPayId2 on, each value is the name's
    /// digit plus one: OwnerPayId2 is 3 and OwnerPayId6 is 7.
    /// </summary>
    public enum ExportParamDataType
    {
        ProjectRef = 1,
        OwnerPayId = 2,
        OwnerPayId2 = 3,
        OwnerPayId3 = 4,
        OwnerPayId4 = 5,
        OwnerPayId5 = 6,
        OwnerPayId6 = 7,
    }

    public enum ExportableElementGroupeType
    {
        [EnumMember]
        InvoiceUseType = 0,
        [EnumMember]
        BookingUseType = 1,
        [EnumMember]
        TransactionUseType = 2,
    }

    public enum ExportableElementType
    {
        [EnumMember]
        Invoice = 0x01,
        [EnumMember]
        Advance = 0x02,
        [EnumMember]
        Purchase = 0x04,
        [EnumMember]
        Subscription = 0x08,
        [EnumMember]
        MissionOrder = 0x10,
        [EnumMember]
        Booking = 0x12,
        [EnumMember]
        Transaction = 0x14
    }

    /// <summary>
    /// Integer, Monetary and Text are aliases equal to NumericInput 2, MoneyInput 5 and TextInput
    /// 4; only the [EnumMember] names belong to the data contract.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum FieldTypeEnum
    {
        [EnumMember]
        CheckBox = 0,
        [EnumMember]
        DateInput = 1,
        [EnumMember]
        NumericInput = 2,
        [EnumMember]
        DecimalInput = 3,
        [EnumMember]
        TextInput = 4,
        [EnumMember]
        MoneyInput = 5,
        [EnumMember]
        DropDown = 6,
        [EnumMember]
        MultiSelectionList = 7,
        [EnumMember]
        MissionOrder = 8,
        Integer = NumericInput,
        Monetary = MoneyInput,
        Text = TextInput,
    }

    /// <summary>
    /// No explicit values, so numbering follows declaration order from WebInvoice 0 through
    /// HighMileage 6. Inserting a member shifts every later value wherever the integer, rather than
    /// the serialized name, is stored.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum FormTypeEnum
    {
        [EnumMember]
        WebInvoice,
        [EnumMember]
        WebMileage,
        [EnumMember]
        MobileInvoice,
        [EnumMember]
        MobileMileage,
        [EnumMember]
        MobileVehicle,
        [EnumMember]
        HighInvoice,
        [EnumMember]
        HighMileage,
        /// <summary>
        /// Invoice, NFPhoneFormAddInvoice and Nouveau all equal MobileInvoice (2), and Mileage and
        /// NouveauKM equal MobileMileage (3), so these short names resolve to the mobile forms, not
        /// the web or high ones.
        /// </summary>
        Invoice = MobileInvoice,
        NFPhoneFormAddInvoice = MobileInvoice,
        Nouveau = MobileInvoice,
        Mileage = MobileMileage,
        NouveauKM = MobileMileage,
    }

    /// <summary>
    /// The only member is 1, so the default value 0 has no name.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum EgenciaExtraInformation
    {
        [EnumMember]
        IsBillable = 1,
    }

    /// <summary>
    /// XS is 4, above XLarge at 3, so sorting by value does not follow the size order the names
    /// suggest.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum CompanySegmentEnum
    {
        [EnumMember]
        Small = 0,
        [EnumMember]
        Mid = 1,
        [EnumMember]
        Large = 2,
        [EnumMember]
        XLarge = 3,
        [EnumMember]
        XS = 4,
    }

    /// <summary>
    /// Each value is the number in the previous member's name, so the value marks the low end of a
    /// range and the name gives the high end: LessThan50 is 10, covering 10 up to 49, and
    /// EqualOrMoreThan10000 is 10000. No member is 0.
    /// </summary>
    public enum CompanySizeEnum
    {
        LessThan10 = 1,
        LessThan50 = 10,
        LessThan100 = 50,
        LessThan200 = 100,
        LessThan250 = 200,
        LessThan500 = 250,
        LessThan1000 = 500,
        LessThan2000 = 1000,
        LessThan5000 = 2000,
        LessThan10000 = 5000,
        EqualOrMoreThan10000 = 10000,
    }

    /// <summary>
    /// Starts at 1, so an unset value of 0 names no field type.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum CustomFieldType
    {
        [EnumMember]
        UserCreated = 1,
        [EnumMember]
        Project = 2,
        [EnumMember]
        OCRField = 3,
        [EnumMember]
        Tag = 4,
    }

    /// <summary>
    /// All is 0, so an unset rule type reads as applying to all categories.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum CategoryRuleType
    {
        [EnumMember]
        All = 0,
        [EnumMember]
        AllExceptMileage = 1,
        [EnumMember]
        Category = 2,
        [EnumMember]
        Mileage = 3,
    }

    /// <summary>
    /// Uses an empty contract namespace and explicit [EnumMember] values, so the serialized form is
    /// the uppercase string; for example, Cancelled writes CANCELLED. The integers 0 to 2 come from
    /// declaration order.
    /// </summary>
    [DataContract(Namespace = "")]
    public enum BookingStateEnum
    {
        [EnumMember(Value = "PENDING")]
        Pending,
        [EnumMember(Value = "BOOKED")]
        Booked,
        [EnumMember(Value = "CANCELLED")]
        Cancelled
    }

    /// <summary>
    /// The wire string need not match the member name: BusOrTaxi reads and writes GROUND. Renaming
    /// a member leaves the wire form unchanged, while editing a Value string changes it.
    /// </summary>
    [DataContract(Namespace = "")]
    public enum ExpenseTypeEnum
    {
        [EnumMember(Value = "TRAIN")]
        Train,
        [EnumMember(Value = "HOTEL")]
        Hotel,
        [EnumMember(Value = "FLIGHT")]
        Flight,
        [EnumMember(Value = "GROUND")]
        BusOrTaxi,
        [EnumMember(Value = "CAR")]
        Car,
        [EnumMember(Value = "FEE")]
        Fee
    }

    /// <summary>
    /// Normal, Default and None all equal SimpleScan 0, which is also the default value. MultiPage
    /// and Multipage differ only by case, and both equal MultiPageScan 2.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum FastScanType
    {
        [EnumMember]
        SimpleScan = 0,
        [EnumMember]
        MultipleScan = 1,
        [EnumMember]
        MultiPageScan = 2,
        [EnumMember]
        Save = 3,
        [EnumMember]
        FacturesProRec = 4,
        Normal = SimpleScan,
        Default = SimpleScan,
        None = SimpleScan,
        MultiReceipt = MultipleScan,
        MultiPage = MultiPageScan,
        Multipage = MultiPageScan,
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum GrammarCaseEnum
    {
        [EnumMember]
        Nominativ = 0,
        [EnumMember]
        Accusativ = 1,
        [EnumMember]
        Dativ = 2,
        [EnumMember]
        Genitiv = 3,
    }

    public enum EncryptionFileType
    {
        [EnumMember]
        NoEncryption = 0,
        [EnumMember]
        PGPUsingBrateraKey = 1
    }

    /// <summary>
    /// One bit per day, from Monday 0x01 to Sunday 0x40. All is 0x7F (127), the OR of all seven
    /// days, and Monday to Friday is 0x1F (31). Unlike System.DayOfWeek, where Sunday is 0, these
    /// values are bits, so casting between the two gives the wrong days.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    [Flags]
    public enum DaysOfWeeks
    {
        [EnumMember]
        None = 0,
        [EnumMember]
        Monday = 0x01,
        [EnumMember]
        Tuesday = 0x02,
        [EnumMember]
        Wednesday = 0x04,
        [EnumMember]
        Thursday = 0x08,
        [EnumMember]
        Friday = 0x10,
        [EnumMember]
        Saturday = 0x20,
        [EnumMember]
        Sunday = 0x40,
        [EnumMember]
        All = 0x7f
    }
}
