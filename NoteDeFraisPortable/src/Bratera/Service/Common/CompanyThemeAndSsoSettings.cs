/*
 * Bundles a company's theme, SSO settings and company-or-partner environment into a single data
 * contract object. It has a parameterless constructor and three settable members.
 */
using Bratera.Service.Common.Model.Environment;
using NoteDeFraisPortable.Model;
using System.Runtime.Serialization;

namespace Bratera.Service.Common
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public partial class CompanyThemeAndSsoSettings
    {
        public CompanyThemeAndSsoSettings() { }

        [DataMember]
        public CompanyTheme CompanyTheme { get; set; }

        [DataMember]
        public SSOSettings SsoSettings { get; set; }

        [DataMember]
        public CompanyOrPartnerEnvironment CompanyOrPartnerEnvironment { get; set; }
    }
}
