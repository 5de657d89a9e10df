/*
 * Carries the offer that a banking partner sets for a company: an offer type, a license count and
 * an optional list of contract options. MVC binding fills it through the parameterless
 * constructor, and the other constructor sets all three values at once.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Bratera.Service.Common;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.WebService.Api.Interfaces;

namespace NoteDeFraisPortable.WebService.Api.Input
{
    /// <summary>
    /// Input data for updating the offer of a company.
    /// </summary>
    /// <seealso cref="NoteDeFraisPortable.WebService.Api.Interfaces.ICompanyOfferForBankingPartnerInput" />
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/VelmemexTechData")]
    public class CompanyOfferForBankingPartnerInput : ICompanyOfferForBankingPartnerInput
    {
        // Needed for MVC DataBinding
        public CompanyOfferForBankingPartnerInput()
        {
        }

        /// <summary>
        /// When the caller passes no list, Options stays null rather than empty, so code that reads
        /// it must handle null as "no options".
        /// </summary>
        public CompanyOfferForBankingPartnerInput(OfferType companyOffer, int licenseCount, List<ContractOptionType> options = null)
        {
            CompanyOfferType = companyOffer;
            LicenseCount = licenseCount;
            Options = options;
        }

        [DataMember(IsRequired = true), Description("Enum attribute which is the offer of the company: ")]
        public OfferType CompanyOfferType { get; set; }

        [DataMember(IsRequired = true), Description("The number of licenses to be billed to the company.")]
        public int LicenseCount { get; set; }

        [DataMember(IsRequired = false), Description("Additional options to be billed to the company: ")]
        public List<ContractOptionType> Options { get; set; }
    }
}
