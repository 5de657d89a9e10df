using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Bratera.Service.Common
{
    /// <summary>
    /// The sign-on configurations a login is forwarded to.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class SsoSignOnForwardingInformation
    {
        [DataMember]
        public List<SsoSignOnConfig> SsoSignOnConfigs { get; set; }
    }
}
