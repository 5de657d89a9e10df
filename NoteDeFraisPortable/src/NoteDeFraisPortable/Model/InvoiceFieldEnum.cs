/*
 * Numbers the fields shown on expense, mileage and vehicle forms so each can be referred to by a
 * fixed value. The DataContract and EnumMember attributes let the values cross a serialization
 * boundary by member name. Members up to 63 each carry their own number. The block at the end adds
 * second names for existing values, so several names can share one number, and looking up a name
 * from a number may return any of them.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Values number the form fields; -1 keeps the guests field out of the run that starts at 0.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum InvoiceFieldEnum
    {
        /// <summary>
        /// Explicit values keep each field's number fixed, so reordering members here does not
        /// change what a stored number means.
        /// </summary>
        [EnumMember]
        InvoiceHasGuestsFormMobile = -1,
        [EnumMember]
        InvoiceTitle = 0,
        [EnumMember]
        InvoiceDate = 1,
        [EnumMember]
        InvoiceCategory = 2,
        [EnumMember]
        SubscriptionType = 3,
        [EnumMember]
        SubscriptionTitle = 4,
        [EnumMember]
        InvoicePaymentInstrument = 5,
        [EnumMember]
        InvoiceMerchantCountry = 6,
        /// <summary>
        /// Member names are stored and exchanged as written, so spelling must stay as is.
        /// </summary>
        [EnumMember]
        PurshaseIsPayed = 7,
        [EnumMember]
        PurchasePaymentDelays = 8,
        [EnumMember]
        InvoiceValue = 9,
        [EnumMember]
        InvoiceVAT = 10,
        [EnumMember]
        InvoiceMissions = 11,
        [EnumMember]
        PurchaseSuppliers = 12,
        [EnumMember]
        InvoiceProjects = 13,
        [EnumMember]
        InvoiceDescription = 14,
        [EnumMember]
        InvoiceVehicle = 15,
        [EnumMember]
        MileageTripSteps = 16,
        [EnumMember]
        Trips = 17,
        [EnumMember]
        MileageValue = 18,
        [EnumMember]
        MileageValueToReimburse = 19,
        [EnumMember]
        MileageRate = 20,
        [EnumMember]
        MileagePeriod = 21,
        [EnumMember]
        MileageMission = 22,
        [EnumMember]
        MileageProject = 23,
        [EnumMember]
        MileageTitle = 24,
        [EnumMember]
        MileageDescription = 25,
        [EnumMember]
        PurchaseMerchandInvoiceId = 26,
        [EnumMember]
        MileageDate = 27,
        /// <summary>
        /// Fields ending in FormMobile are numbered in the same run as the others, so values stay
        /// unique across both.
        /// </summary>
        [EnumMember]
        InvoiceReimburseFormMobile = 28,
        [EnumMember]
        InvoiceBillableFormMobile = 29,
        [EnumMember]
        InvoiceCreditFormMobile = 30,
        [EnumMember]
        InvoiceVatFreeAmountFormMobile = 31,
        [EnumMember]
        MileageReimburseFormMobile = 32,
        [EnumMember]
        MileageBillableFormMobile = 33,
        [EnumMember]
        MileageDistanceFormMobile = 34,
        [EnumMember]
        MileageWorkHomeDistanceFormMobile = 35,
        [EnumMember]
        MileageTotalDistanceFormMobile = 36,
        [EnumMember]
        VehicleTitle = 37,
        /// <summary>
        /// Name spelling is part of the contract and must not be corrected in place.
        /// </summary>
        [EnumMember]
        VehilceType = 38,
        [EnumMember]
        VehiclePower = 39,
        [EnumMember]
        DistanceTraveled = 40,
        [EnumMember]
        DistanceTraveledLastYear = 41,
        [EnumMember]
        IsElectricVehicle = 42,
        [EnumMember]
        InvoiceType = 43,
        /// <summary>
        /// Highest value; new fields should take 45 onward so existing numbers do not move.
        /// </summary>
        [EnumMember]
        SeeTranslationFormMobile = 44,
        [EnumMember]
        Photo = 45,
        [EnumMember]
        MerchantName = 46,
        [EnumMember]
        MerchantAddress = 47,
        [EnumMember]
        MerchantCity = 48,
        [EnumMember]
        MerchantZipCode = 49,
        [EnumMember]
        MerchantVatNumber = 50,
        [EnumMember]
        ValueToReimburse = 51,
        [EnumMember]
        ForInformationOnly = 52,
        [EnumMember]
        TaxRate = 53,
        [EnumMember]
        ConversionRate = 54,
        [EnumMember]
        ConvertedValue = 55,
        [EnumMember]
        AuxilliaryMileage = 56,
        [EnumMember]
        NbCoworkers = 57,
        [EnumMember]
        Coworker = 58,
        [EnumMember]
        Tags = 59,
        [EnumMember]
        AttachedFilesReferences = 60,
        [EnumMember]
        AttachedFiles = 61,
        [EnumMember]
        Occurence = 62,
        [EnumMember]
        DistancePerOccurence = 63,
        /// <summary>
        /// These aliases carry no EnumMember attribute, so they add no names to the data contract.
        /// Each equals its target's number; for example, PaymentInstrument, Category and Country
        /// are 5, 2 and 6.
        /// </summary>
        PaymentInstrument = InvoicePaymentInstrument,
        Category = InvoiceCategory,
        Country = InvoiceMerchantCountry,
        /// <summary>
        /// IsCredit is 30, the mobile credit field, not a separate invoice field.
        /// </summary>
        IsCredit = InvoiceCreditFormMobile,
        Value = InvoiceValue,
        /// <summary>
        /// Note maps to the invoice description (14), while Description below maps to the mileage
        /// description (25), so the two generic names land on different forms.
        /// </summary>
        Note = InvoiceDescription,
        /// <summary>
        /// HasMileageHomeDistance is 35, the work-home distance field.
        /// </summary>
        HasMileageHomeDistance = MileageWorkHomeDistanceFormMobile,
        VehicleUsed = InvoiceVehicle,
        /// <summary>
        /// Project, Title, AssociatedMission and Description all point at mileage fields (23, 24,
        /// 22, 25), not at InvoiceProjects (13) or InvoiceTitle (0).
        /// </summary>
        Project = MileageProject,
        Title = MileageTitle,
        AssociatedMission = MileageMission,
        Description = MileageDescription,
        ElectricVehicle = IsElectricVehicle,
        TraveledDistanceLastYear = DistanceTraveledLastYear,
        /// <summary>
        /// DistanceTraveled (40) is the current-year figure, paired with DistanceTraveledLastYear
        /// (41) above.
        /// </summary>
        TraveledDistanceCurrentYear = DistanceTraveled,
        /// <summary>
        /// CarType takes its target's spelling as it stands, value 38.
        /// </summary>
        CarType = VehilceType,
        VehicleName = VehicleTitle,
    }
}
