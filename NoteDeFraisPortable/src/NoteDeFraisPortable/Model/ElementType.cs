/*
 * Enumerates the kinds of element the model deals with, as a data contract. Members take implicit,
 * consecutive integer values starting from Invoice = 1, with explicit jumps at ExtraSettings = 49
 * and APIUser = 85. Because most values are implicit, inserting or reordering a member shifts
 * every later number, which changes what stored or transmitted integers mean. The last three
 * entries are aliases for existing values rather than new kinds.
 */
using System.Runtime.Serialization;
using Bratera.Service.Common.Model;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// The contract namespace is part of the serialized identity under DataContractSerializer, so
    /// both ends of an exchange must use the same string.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum ElementType
    {
        /// <summary>
        /// No member has value 0, so default(ElementType) or an uninitialized field holds a value
        /// with no name here.
        /// </summary>
        [EnumMember]
        Invoice = 1,
        [EnumMember]
        Mission,
        [EnumMember]
        User,
        [EnumMember]
        UserCollectorConnection,
        [EnumMember]
        Company,
        [EnumMember]
        Partner,
        [EnumMember]
        PartnerUser,
        [EnumMember]
        BackendUser,
        [EnumMember]
        DelegateAccess,
        [EnumMember]
        PartnerContract,
        [EnumMember]
        PartnerBill,
        [EnumMember]
        VirtualCard,
        [EnumMember]
        CompanyConfigurationSettings,
        [EnumMember]
        PartnerConfigurationSettings,
        [EnumMember]
        ExportFormat,
        [EnumMember]
        PartnerExportFormat,
        [EnumMember]
        ImportFormat,
        [EnumMember]
        CompanyOffer,
        [EnumMember]
        CompanyBill,
        [EnumMember]
        CompanyContract,
        [EnumMember]
        Project,
        [EnumMember]
        ProPaymentInstrument,
        [EnumMember]
        FavoritePlaces,
        [EnumMember]
        OrangeApiUser,
        [EnumMember]
        UserProject,
        [EnumMember]
        CustomField,
        [EnumMember]
        Contact,
        [EnumMember]
        Card,
        [EnumMember]
        Rule,
        [EnumMember]
        Tag,
        [EnumMember]
        CustomFieldValue,
        [EnumMember]
        UserCustomFieldValue,
        [EnumMember]
        CompanyIntegrationSettings,
        [EnumMember]
        CompanyIntegration,
        [EnumMember]
        UserBankAccount,
        [EnumMember]
        CompanyBankAccount,
        [EnumMember]
        PaymentInstrument,
        [EnumMember]
        Category,
        [EnumMember]
        Vehicle,
        [EnumMember]
        TagAssignment,
        [EnumMember]
        CompanyContact,
        [EnumMember]
        Validator,
        [EnumMember]
        UserWithValidators,
        [EnumMember]
        CompanySftp,
        [EnumMember]
        CompanyOrder,
        [EnumMember]
        Supplier,
        [EnumMember]
        CustomIkRate,
        /// <summary>
        /// CustomIkRate ends at 47, so 48 is skipped; members from here count up from 49, for
        /// example SSo = 50 and BICube = 59.
        /// </summary>
        [EnumMember]
        ExtraSettings = 49,
        [EnumMember]
        SSo,
        [EnumMember]
        CustomIntegration,
        [EnumMember]
        AccountSettings,
        [EnumMember]
        PerdiemConfiguration,
        [EnumMember]
        MileageConfiguration,
        [EnumMember]
        FieldPosition,
        [EnumMember]
        VirtualPayment,
        [EnumMember]
        LegalStorage,
        [EnumMember]
        MobileConfiguration,
        [EnumMember]
        BICube,

        [EnumMember]
        ExportCustom,
        [EnumMember]
        Domain,
        [EnumMember]
        BiConfiguration,
        [EnumMember]
        AccessBackendRequest,
        [EnumMember]
        CompanySyncVersion,
        [EnumMember]
        CacheElement,
        [EnumMember]
        IntegrationSetting,
        [EnumMember]
        DomainName,
        [EnumMember]
        VehicleAssignment,
        [EnumMember]
        UserSyncVersion,
        [EnumMember]
        Login,
        [EnumMember]
        CompanyLink,
        [EnumMember]
        CompanyEbics,
        /// <summary>
        /// From CompanyAutoNdf (73) through CorporateDocuments (90), each member also carries
        /// OpenApiIgnoreEnum, an attribute imported from the common model namespace; these members
        /// still stay in the data contract through EnumMember.
        /// </summary>
        [OpenApiIgnoreEnum]
        [EnumMember]
        CompanyAutoNdf,
        [OpenApiIgnoreEnum]
        [EnumMember]
        IkRatesAssignments,
        [OpenApiIgnoreEnum]
        [EnumMember]
        RuleAssignment,
        [OpenApiIgnoreEnum]
        [EnumMember]
        MissionOrder,
        [OpenApiIgnoreEnum]
        [EnumMember]
        Advance,
        [OpenApiIgnoreEnum]
        [EnumMember]
        AccessDBRequest,
        [OpenApiIgnoreEnum]
        [EnumMember]
        BIDataIntegration,
        [OpenApiIgnoreEnum]
        [EnumMember]
        BrateraCard,
        [OpenApiIgnoreEnum]
        [EnumMember]
        Absence,
        [OpenApiIgnoreEnum]
        [EnumMember]
        Budget,
        [OpenApiIgnoreEnum]
        [EnumMember]
        Transaction,
        /// <summary>
        /// Transaction is 83, so 84 is skipped; PhysicalCard = 86 equals what the implicit count
        /// would give anyway, and InvoiceTransaction continues at 87.
        /// </summary>
        [OpenApiIgnoreEnum]
        [EnumMember]
        APIUser = 85,
        [OpenApiIgnoreEnum]
        [EnumMember]
        PhysicalCard = 86,
        [OpenApiIgnoreEnum]
        [EnumMember]
        InvoiceTransaction,
        [OpenApiIgnoreEnum]
        [EnumMember]
        InsuranceClaim,
        [OpenApiIgnoreEnum]
        [EnumMember]
        SepaPaymentInstrument,
        [OpenApiIgnoreEnum]
        [EnumMember]
        CorporateDocuments,
        /// <summary>
        /// From Group (91) to Mileage (95), members carry only EnumMember again.
        /// </summary>
        [EnumMember]
        Group,
        [EnumMember]
        MileageTarget,
        [EnumMember]
        Attribute,
        [EnumMember]
        IKRate,
        [EnumMember]
        Mileage,
        /// <summary>
        /// These aliases reuse the values of Invoice (1), Mission (2) and Vehicle (39) and lack
        /// EnumMember, so the data contract knows only the original names, while in code either
        /// name compares equal.
        /// </summary>
        Expense = Invoice,
        ExpenseReport = Mission,
        ProVehicle = Vehicle,
    }
}
