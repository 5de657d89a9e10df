/*
 * Carries a partner's settings as a serializable data contract: its id and name, the company
 * theme, two flags and the environment. No constructor takes values, so callers fill every
 * property through its public setter.
 */
using Bratera.Service.Common;
using Bratera.Service.Common.Model.Environment;
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// The two flags apply to every company under this partner, not to one company alone.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class PartnerSettingsResult
    {
        public PartnerSettingsResult()
        {
        }

        /// <summary>
        /// Every property here is a DataMember, so each one is serialized under the contract
        /// namespace given on the class.
        /// </summary>
        [DataMember]
        public Guid PartnerId { get; set; }

        [DataMember]
        public string PartnerName { get; set; }

        [DataMember]
        public CompanyTheme CompanyTheme { get; set; }

        [DataMember]
        public bool CompaniesHaveSocialSignInAndSignUp { get; set; }

        [DataMember]
        public bool CompaniesHaveCommercialContactBouton { get; set; }

        [DataMember]
        public CompanyOrPartnerEnvironment CompanyOrPartnerEnvironment { get; set; }
    }
}
