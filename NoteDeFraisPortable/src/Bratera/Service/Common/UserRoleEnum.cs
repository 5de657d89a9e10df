using System;
using System.Runtime.Serialization;
using Bratera.Service.Common.Model;
using Bratera.Service.Common.Model.PublicAPIs;

namespace Bratera.Service.Common
{
    /// <summary>
    /// This is a bit field of permission areas, where each role is one bit; for example Users |
    /// Invoices = 10. All is 0 and grants no bit by itself. The highest bit is 2^30, so one more
    /// flag would need bit 31. That bit is the sign bit of the int, so it would need a wider
    /// underlying type such as long.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData"), Flags]
    public enum UserRoleEnum
    {
        [EnumMember]
        All = 0,
        [EnumMember]
        Transactions = 1,
        [EnumMember]
        Users = 2,
        [EnumMember]
        Missions = 4,
        [EnumMember]
        Invoices = 8,
        [EnumMember]
        Projects = 16,
        [EnumMember]
        Rules = 32,
        [EnumMember]
        Settings = 64,
        [EnumMember]
        Integrations = 128,
        [EnumMember]
        SubscriptionAndBills = 256,
        [EnumMember]
        BiReports = 512,
        [EnumMember]
        Categories = 1024,
        [EnumMember]
        Mileage = 2048,
        /// <summary>
        /// Stripped when sent to service
        /// </summary>
        [EnumMember]
        ReadOnly = 4096,
        [EnumMember]
        Vehicles = 8192,
        [EnumMember]
        SuppliersManagement = 16384,
        [EnumMember]
        Advances = 32768,
        [EnumMember]
        VirtualPayment = 65536,
        [EnumMember]
        Purchases = 131072,
        [EnumMember]
        CustomFields = 262144,
        [EnumMember]
        ProPaymentInstruments = 524288,
        [EnumMember]
        MissionOrders = 1048576,
        [EnumMember]
        BankAccounts = 2097152,
        [EnumMember]
        Bookings = 4194304,
        [EnumMember]
        Contact = 8388608,
        [EnumMember]
        IntegrationsHistory = 16777216,
        [EnumMember]
        TechnicalIntegration = 33554432,
        [EnumMember]
        Reimbursements = 67108864,
        [EnumMember]
        Groups = 134217728,
        [EnumMember]
        DelegatedAccess = 268435456,

        /// <summary>
        /// These two roles are hidden from the OpenAPI enum listing but still serialize normally.
        /// </summary>
        [OpenApiIgnoreEnum]
        [EnumMember]
        PasswordManagement = 536870912,
        [OpenApiIgnoreEnum]
        [EnumMember]
        AbsencesManagement = 1073741824, // 2^30
        None = All,
    }

    /// <summary>
    /// This is a bit field: Validated | Active = 3, and None = 0 means neither flag is set.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData"), Flags]
    public enum UserState
    {
        [EnumMember]
        None = 0,
        [EnumMember]
        Validated = 1 << 0,
        [EnumMember]
        Active = 1 << 1,
        Activated = Active,
    }

    /// <summary>
    /// Determines what this User is allowed to do on a Project
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData"), Flags]
    public enum UserType
    {
        /// <summary>
        /// The flags combine, so a value can name several types at once. For example, Employee |
        /// Administrator = 3.
        /// </summary>
        [ShowInSwagger(nameof(ApiType.BankingPartnerManagement), nameof(ApiType.BrateraManagement))]
        [EnumMember]
        None = 0,

        /// <summary>
        /// Default User type.
        /// </summary>
        [ShowInSwagger(nameof(ApiType.BankingPartnerManagement), nameof(ApiType.BrateraManagement))]
        [EnumMember]
        Employee = (1 << 0),

        /// <summary>
        /// User can manage settings of a project
        /// </summary>
        [ShowInSwagger(nameof(ApiType.BrateraManagement))]
        [EnumMember]
        Administrator = 1 << 1,

        /// <summary>
        /// User can manage Mission
        /// </summary>
        [ShowInSwagger(nameof(ApiType.BrateraManagement))]
        [EnumMember]
        Accountant = 1 << 2,

        /// <summary>
        /// User can be reimbursed
        /// </summary>
        [ShowInSwagger(nameof(ApiType.BrateraManagement))]
        [EnumMember]
        CanRefund = 1 << 3,

        /// <summary>
        /// User shouldn't be selected for disabling when importing a list of users
        ///
        /// If a user is new, meaning it isn't in the provided list of users, he will be created if he wasn't disabled
        /// We'll keep track of all the updated user's by passing through this flag
        /// whether they are disabled or not will be handled by the application, but they cannot be disabled by an import
        ///
        /// only supported in moby FromExportQueueToObject
        /// </summary>
        [ShowInSwagger(nameof(ApiType.BrateraManagement))]
        [EnumMember]
        NotDisabledInImport = 1 << 4,

        /// <summary>
        /// User shouldn't be updated when importing a list of users
        /// 
        /// If a user is new, meaning it isn't in the provided list of users, he will be created if he is enabled
        /// If the user is drop like in list import ,we will disable him
        /// We'll keep track of all the new users by passing through this flag
        /// whether they are enabled or not, no other updates will be performed (they will be added or if the user is 'disabled', deactivated)
        ///
        /// only supported in moby FromExportQueueToObject
        /// </summary>
        [ShowInSwagger(nameof(ApiType.BrateraManagement))]
        [EnumMember]
        NotUpdatedInImport = 1 << 5,

        /// <summary>
        /// What types of user that shouldn't be used current when editing a list of user.
        ///
        /// only supported in moby FromExportQueueToObject
        /// </summary>
        [ShowInSwagger(nameof(ApiType.BrateraManagement))]
        [EnumMember]
        UserTypeToIgnore = NotUpdatedInImport | NotDisabledInImport | CanRefund,
        [EnumMember]
        Extra = 1 << 6,
        [EnumMember]
        All = Employee | Administrator | Accountant,
        Admin = Administrator,
    }
}
