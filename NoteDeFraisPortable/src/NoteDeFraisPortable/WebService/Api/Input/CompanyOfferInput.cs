/*
 * Describes the offer to apply to a company: an optional offer type, the number of prepaid users,
 * whether a partner takes the offer in charge, and an optional request to take it in charge once a
 * free trial ends. Each of the three constructors fills a different subset of these values, and
 * the rest keep their defaults.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.WebService.Api.Interfaces;

namespace NoteDeFraisPortable.WebService.Api.Input
{
    /// <summary>
    /// Input data for updating the offer of a company.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/VelmemexTechData")]
    public class CompanyOfferInput
    {
        // Needed for MVC DataBinding
        public CompanyOfferInput()
        {
        }

        /// <summary>
        /// OfferType stays null here, so the request names no offer type, and
        /// ShouldTakeInChargeAfterTrial stays null as well.
        /// </summary>
        public CompanyOfferInput(bool isTakenInChargeByPartner, int prepaidUsers)
        {
            IsTakenInChargeByPartner = isTakenInChargeByPartner;
            PrepaidUsers = prepaidUsers;
        }

        /// <summary>
        /// IsTakenInChargeByPartner keeps its default of false, which its description links to a
        /// free offer with 0 prepaid users.
        /// </summary>
        public CompanyOfferInput(OfferType offerType, int prepaidUsers)
        {
            OfferType = offerType;
            PrepaidUsers = prepaidUsers;
            
        }

        public CompanyOfferInput(OfferType offerType, int prepaidUsers, bool isTakenInChargeByPartner)
        {
            OfferType = offerType;
            PrepaidUsers = prepaidUsers;
            IsTakenInChargeByPartner = isTakenInChargeByPartner;
        }

        [DataMember(IsRequired = false), Description("Company's offer type : ")]
        public OfferType? OfferType { get; set; }

        /// <summary>
        /// The rule that this value be above 0 when IsTakenInChargeByPartner is true appears only
        /// in the description text; this class does not check it.
        /// </summary>
        [DataMember(IsRequired = true), Description("Company's users to pay for. Should get a value bigger than 0 if IsTakenInChargeByPartner is true.")]
        public int PrepaidUsers { get; set; }

        [DataMember(IsRequired = true), Description("Specifies if the offer is taken in charge by partner. If false, Company will automatically take a free offer with 0 prepaid users.")]
        public bool IsTakenInChargeByPartner { get; set; }

        [DataMember(IsRequired = false), Description("Specifies if the offer will be taken in charge after free trial period ends. Can be used only when current offer type is free and company is not taken in charge.")]
        public bool? ShouldTakeInChargeAfterTrial { get; set; }

    }
}
