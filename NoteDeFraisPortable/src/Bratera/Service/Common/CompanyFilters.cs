/*
 * Holds the criteria for a company search as a serializable data contract. The constructor takes
 * every criterion as an optional argument, hands the start and end dates to the DateFilters base
 * and copies the rest into matching properties. Every property is marked as an optional data
 * member, so a payload may omit any of them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Model;

namespace Bratera.Service.Common
{
    /// <summary>
    /// Company search filters; each null member is left unset, while the two flags below always
    /// carry a value.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class CompanyFilters : DateFilters
    {
        /// <summary>
        /// Company and partner ids are both Guid? and come first in the order company, then
        /// partner. A positional call such as new CompanyFilters(a, b) therefore sets Company_Id to
        /// a and Partner_Id to b; naming the arguments avoids swapping them.
        /// </summary>
        public CompanyFilters(
            Guid? companyId = null,
            Guid? partnerId = null,
            string companyNameSubString = null,
			string companyNameOrCodeSubString = null,
            DateTime? startDate = null,
            DateTime? endDate = null,
            string companyMailSubString = null,
            List<Country> companyCountry = null,
            string companyCity = null,
            string partnerNameSubString = null,
            string partnerMail = null,
            TagFilters tagFilters = null,
            bool? bringOnlyCompaniesHavingCDC = false,
            bool doUseStartsWithForCompanyNameComparison = false,
            string companyNameOrCodeOrMailSubString = null
            ) : base(startDate, endDate)
        {
            Partner_Id = partnerId;
            Company_Id = companyId;
            CompanyNameSubString = companyNameSubString;
            CompanyNameOrCodeSubString = companyNameOrCodeSubString;
            CompanyMailSubString = companyMailSubString;
            // The list reference is stored as given, not copied, so later changes the caller makes
            // to that list show up in this filter.
            CompanyCountry = companyCountry;
            CompanyCity = companyCity;
            PartnerNameSubString = partnerNameSubString;
            PartnerMail = partnerMail;
            TagFilters = tagFilters;
            // The parameter defaults to false, so omitting it yields false, while passing null
            // explicitly stores null in the nullable property.
            BringOnlyCompaniesHavingCDC = bringOnlyCompaniesHavingCDC;
            DoUseStartsWithForCompanyNameComparison = doUseStartsWithForCompanyNameComparison;
            CompanyNameOrCodeOrMailSubString = companyNameOrCodeOrMailSubString;
        }

        [DataMember(IsRequired = false)]
        public Guid? Partner_Id { get; set; }

        [DataMember(IsRequired = false)]
        public Guid? Company_Id { get; set; }

        [DataMember(IsRequired = false)]
        public string CompanyNameSubString { get; set; }

        [DataMember(IsRequired = false)]
        public string CompanyNameOrCodeSubString { get; set; }

        [DataMember(IsRequired = false)]
        public string CompanyMailSubString { get; set; }

        [DataMember(IsRequired = false)]
        public List<Country> CompanyCountry { get; set; }

        [DataMember(IsRequired = false)]
        public string CompanyCity { get; set; }

        [DataMember(IsRequired = false)]
        public string PartnerNameSubString { get; set; }

        [DataMember(IsRequired = false)]
        public string PartnerMail { get; set; }

        [DataMember(IsRequired = false)]
        public TagFilters TagFilters { get; set; }

        [DataMember(IsRequired = false)]
        public bool? BringOnlyCompaniesHavingCDC { get; set; }

        [DataMember(IsRequired = false)]
        public bool DoUseStartsWithForCompanyNameComparison { get; set; }
        
        [DataMember(IsRequired = false)]
        public string CompanyNameOrCodeOrMailSubString { get; set; }
    }
}
