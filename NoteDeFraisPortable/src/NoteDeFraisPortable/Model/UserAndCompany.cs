using System.Collections.Generic;
using System.Runtime.Serialization;
using Bratera.Service.Common;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// A user with the company it belongs to.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class UserAndCompany : UserAndLogin
    {
        [DataMember]
        public Company Company { get; set; }

        /// <summary>
        /// The company's configuration settings, completed with the default company settings.
        /// </summary>
        public Dictionary<string, string> GetCompanyConfigurationSettingsMergedWithDefaults()
        {
            return Company.GetConfigurationSettings(ViewModel.GetDefaultCompanyConfig());
        }
    }
}
