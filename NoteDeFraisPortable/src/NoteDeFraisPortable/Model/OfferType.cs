/*
 * Offer catalogue in a data contract. Each value carries an OfferTier attribute placing it in
 * Free, Silver or Gold, plus ShowInSwagger or OpenApiIgnoreEnum markers. Values run 0 to 7, skip 8
 * to 10, then run 11 to 22.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using Bratera.Service.Common.Model;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Tiers number implicitly as Free 0, Silver 1 and Gold 2; the OfferTier attributes on
    /// OfferType members refer to these.
    /// </summary>
    public enum OfferTier
    {
        Free,

        Silver,

        Gold,
    }

    [DataContract( Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData" )]
    public enum OfferType
    {
        /// <summary>
        /// SilverDefault is 0, so an unset OfferType reads as a Silver offer rather than Free.
        /// </summary>
        [EnumMember]
        [ShowInSwagger( ShowInSwaggerAttribute.ApiSwaggerFiles.BrateraPartnerManagement )]
        [Description( "Silver Monthly" )]
        [OfferTier( OfferTier.Silver )]
        SilverDefault = 0,

        /// <summary>
        /// The Free tier holds Free, AlwaysFree and ImplementationOffer; every other member is
        /// tagged Silver or Gold.
        /// </summary>
        [EnumMember]
        [ShowInSwagger( ShowInSwaggerAttribute.ApiSwaggerFiles.BrateraPartnerManagement )]
        [OfferTier( OfferTier.Free )]
        Free = 1,

        [EnumMember]
        [OpenApiIgnoreEnum]
        [OfferTier( OfferTier.Free )]
        AlwaysFree = 2,

        [EnumMember]
        [ShowInSwagger( ShowInSwaggerAttribute.ApiSwaggerFiles.BrateraPartnerManagement )]
        [OfferTier( OfferTier.Silver )]
        SilverYearly = 3,

        [EnumMember]
        [OpenApiIgnoreEnum]
        [OfferTier( OfferTier.Silver )]
        CustomExport = 4,

        [EnumMember]
        [OpenApiIgnoreEnum]
        [OfferTier( OfferTier.Silver )]
        TestPeriod = 5,

        [EnumMember]
        [OpenApiIgnoreEnum]
        [OfferTier( OfferTier.Silver )]
        OrangeStandard = 6,

        [EnumMember]
        [OpenApiIgnoreEnum]
        [OfferTier( OfferTier.Silver )]
        OrangePremium = 7,

        /// <summary>
        /// Numbering resumes at 11 after 7, so casting 8, 9 or 10 gives an OfferType with no name.
        /// </summary>
        [EnumMember]
        [ShowInSwagger( ShowInSwaggerAttribute.ApiSwaggerFiles.BrateraPartnerManagement )]
        [Description( "Gold Monthly" )]
        [OfferTier( OfferTier.Gold )]
        GoldDefault = 11,

        [EnumMember]
        [ShowInSwagger( ShowInSwaggerAttribute.ApiSwaggerFiles.BrateraPartnerManagement )]
        [OfferTier( OfferTier.Gold )]
        GoldYearly = 12,

        [EnumMember]
        [OpenApiIgnoreEnum]
        [OfferTier( OfferTier.Silver )]
        CalraToSilverDefault = 13,

        [EnumMember]
        [OpenApiIgnoreEnum]
        [OfferTier( OfferTier.Gold )]
        CalraToGoldDefault = 14,

        [EnumMember]
        [OpenApiIgnoreEnum]
        [OfferTier( OfferTier.Silver )]
        IxrirenSilverDefault = 15,

        [EnumMember]
        [OpenApiIgnoreEnum]
        [OfferTier( OfferTier.Silver )]
        OrangePlatiniumOffer = 16,

        [EnumMember]
        [OpenApiIgnoreEnum]
        [OfferTier( OfferTier.Silver )]
        OrangeGoldOffer = 17,

        [EnumMember]
        [OpenApiIgnoreEnum]
        [OfferTier( OfferTier.Silver )]
        OrangeSilverOffer = 18,

        [EnumMember]
        [ShowInSwagger( ShowInSwaggerAttribute.ApiSwaggerFiles.BrateraPartnerManagement )]
        [OfferTier( OfferTier.Free )]
        ImplementationOffer = 19,

        /// <summary>
        /// These two Gold members are listed under the BankingPartnerManagement Swagger file
        /// instead of the file used by the other listed members.
        /// </summary>
        [EnumMember]
        [ShowInSwagger( ShowInSwaggerAttribute.ApiSwaggerFiles.BankingPartnerManagement )]
        [OfferTier( OfferTier.Gold )]
        ALVONORLicense = 20,

        [EnumMember]
        [ShowInSwagger( ShowInSwaggerAttribute.ApiSwaggerFiles.BankingPartnerManagement )]
        [OfferTier( OfferTier.Gold )]
        ALVONORActive = 21,

        [EnumMember]
        [OpenApiIgnoreEnum]
        [OfferTier( OfferTier.Silver )]
        OrangeGoldFlexOffer = 22,
        /// <summary>
        /// This alias of 15 has no attributes. ToString on 15 may give either name, and code
        /// reading attributes through this name finds none.
        /// </summary>
        Ixriren = IxrirenSilverDefault,
    }
}
