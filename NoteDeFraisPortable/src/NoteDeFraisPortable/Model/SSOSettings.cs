using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// The single sign-on settings of a company: its kind of SSO and what the directory sign-in needs.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class SSOSettings
    {
        [DataMember]
        public SSOType SSOType { get; set; }

        [DataMember]
        public string CompanyDomain { get; set; }

        [DataMember]
        public string AuthorityUri { get; set; }

        [DataMember]
        public string GraphResourceUri { get; set; }

        [DataMember]
        public string MobileClientId { get; set; }
    }
}
