/*
 * Serialized codes for problems found on an invoice or expense. Values are explicit and run
 * without gaps from 0 to 68, 69 members in all. They are plain sequential numbers, not bit flags,
 * so two issues cannot be combined with OR into one value. The numbers, not the names, are what
 * identify each member once stored as numbers.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum InvoiceIssueTypeEnum
    {
        /// <summary>
        /// None is 0, so an unset or default InvoiceIssueTypeEnum reads as no issue.
        /// </summary>
        [EnumMember]
        None = 0,
        [EnumMember]
        BrokenRule = 1,
        [EnumMember]
        Exception = 2,
        [EnumMember]
        Fraud = 3,
        [EnumMember]
        ExchangeRateModified = 4,
        [EnumMember]
        MileageDistanceModified = 5,
        [EnumMember]
        DuplicatedInvoices = 6,
        [EnumMember]
        MandatoryCustomFields = 7,
        [EnumMember]
        OutOfProjectDateRange = 8,
        [EnumMember]
        AssignedGroupConflict = 9,
        [EnumMember]
        DeactivatedProject = 10,
        [EnumMember]
        OutOfRangeVehicleAssignment = 11,
        [EnumMember]
        InvoiceStateNotReady = 12,
        [EnumMember]
        DeactivatedVehicle = 13,
        [EnumMember]
        NotEligibaleProject = 14,
        [EnumMember]
        NotApprovedVehicle = 15,
        [EnumMember]
        RejectedVehicle = 16,
        [EnumMember]
        CreditAlreadyExists = 17,

        /// <summary>
        /// From this point values continue the same sequence; a new member needs an unused number,
        /// such as 69, to stay distinct from every existing one.
        /// </summary>
        [EnumMember]
        MandatoryRule = 18,
        [EnumMember]
        WrongValueToReimburse = 19,

        [EnumMember]
        MandatoryCFforVehicle = 20,
        [EnumMember]
        MandatoryImageForCategory = 21,
        [EnumMember]
        MandatoryAttachedFilesForCategory = 22,
        [EnumMember]
        MandatoryCFforExternalContact = 23,
        [EnumMember]
        CategoryOwnerShipIssue = 24,
        [EnumMember]
        ProPaymentInstrumentOwnershipIssue = 25,
        [EnumMember]
        InvalidCustomFieldIssue = 26,
        [EnumMember]
        InvalidMissionOrderIssue = 27,
        [EnumMember]
        InconsistencyProjectCategory = 28,
        [EnumMember]
        InvalidContactsIssue = 29,
        [EnumMember]
        InvalidCustomFieldValueIssue = 30,

        [EnumMember]
        InconsistencyProjectCustomFieldValue = 31,


        [EnumMember]
        ProjectCustomFieldValueParentIssue = 32,
        [EnumMember]
        CustomFieldValuesParentIssue = 33,
        [EnumMember]
        InconsistencyCustomFieldCategory = 34,
        [EnumMember]
        NotAllowedCustomFields = 35,
        [EnumMember]
        CustomFieldParentIssue = 36,
        [EnumMember]
        InValidVATRate = 37,
        [EnumMember]
        InconsistencyTaxesTTC = 38,
        [EnumMember]
        MissingMissionOrderIssue = 39,
        [EnumMember]
        MandatoryMissionOrderIssue = 40,
        [EnumMember]
        MissionOrderConflictIssue = 41,

        /// <summary>
        /// Members 42 to 53 are named after single expense fields (name, date, payment instrument,
        /// VAT, tips, country, description, merchant details, guests, units), each paired with its
        /// own code.
        /// </summary>
        [EnumMember]
        MandatoryNameIssue = 42,
        [EnumMember]
        MandatoryDateIssue = 43,
        [EnumMember]
        MandatoryPaymentInstrumentIssue = 44,
        [EnumMember]
        MandatoryVatIssue = 45,
        [EnumMember]
        MandatoryTipsIssue = 46,
        [EnumMember]
        MandatoryCountryIssue = 47,
        [EnumMember]
        MandatoryDescriptionIssue = 48,
        [EnumMember]
        MandatoryMerchantNameIssue = 49,
        [EnumMember]
        MandatoryMerchantAddressIssue = 50,
        [EnumMember]
        MandatoryMerchantVatNumberIssue = 51,
        [EnumMember]
        MandatoryGuestsIssue = 52,
        [EnumMember]
        MandatoryUnitsIssue = 53,
        [EnumMember]
        NotFoundContactsIssue = 54,
        [EnumMember]
        MissingCategoryIssue = 55,
        [EnumMember]
        WrongCategoryIssue = 56,
        [EnumMember]
        InvalidMission = 57,
        [EnumMember]
        InvalidMissionState = 58,
        [EnumMember]
        NotAllowedToUpdate = 59,
        [EnumMember]
        InconsistencyCustomFieldValueCategory = 60,
        [EnumMember]
        InvalidProjectIssue = 61,
        [EnumMember]
        MandatoryProjectIssue = 62,
        [EnumMember]
        GeneralUpdateIssue = 63,
        [EnumMember]
        MandatoryVehicleVRCIssue = 64,
        [EnumMember]
        PendingTransaction = 65,

        [EnumMember]
        BrateraCardPaymentInstrumentIssue = 66,

        [EnumMember]
        AdminOwnInvoice = 67,

        /// <summary>
        /// ExpenseInFuture, at 68, is the highest value in the enum.
        /// </summary>
        [EnumMember]
        ExpenseInFuture = 68,
    }
}
