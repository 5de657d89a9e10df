/*
 * Data-contract event codes numbered by hand from 1 to 19. No member has 0, so
 * default(OfferEventType) has no name and prints as 0.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    //! \brief  Contains the different types defining an offer
    [DataContract( Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData" )]
    public enum OfferEventType
    {
        /// <summary>
        /// Numbers are explicit, so reordering members keeps the wire values; a new event needs an
        /// unused number such as 20.
        /// </summary>
        [EnumMember]
        MigratePartnerToPaid = 1,

        [EnumMember]
        MigratePartnerToFree = 2,

        [EnumMember]
        AttachCompanyToPartner = 3,

        [EnumMember]
        DetachCompanyFromPartner = 4,

        [EnumMember]
        UpdateAutoRenew = 5,

        [EnumMember]
        UpdatePrepaidUsers = 6,

        [EnumMember]
        UpdateCompanyOffer = 7,

        [EnumMember]
        UpdateLicencesNumber = 8,

        [EnumMember]
        UpdateLegalStorageConfiguration = 9,

        [EnumMember]
        AddPartnerContract = 10,

        [EnumMember]
        UpdatePartnerContract = 11,

        [EnumMember]
        UpdatePartnerBill = 12,

        [EnumMember]
        ActivateUser = 13,

        [EnumMember]
        DeactivateUser = 14,

        [EnumMember]
        DeclineAttachCompanyToPartnerRequest = 15,

        [EnumMember]
        RequestAttachCompanyToPartner = 16,

        [EnumMember]
        UpdateExports = 17,

        [EnumMember]
        UpdateFeatures = 18,

        [EnumMember]
        ServiceActivation = 19
    }
}
