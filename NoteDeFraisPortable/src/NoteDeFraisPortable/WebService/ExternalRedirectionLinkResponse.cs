/*
 * Response that tells the client whether single sign-on applies and carries a redirection link, a
 * domain name and partner settings. It also implements IWithRediretionLink, so it can be handled
 * through that interface. The constructor requires the SSO flag and leaves the other values null
 * unless they are given.
 */
using Bratera.Service;
using NoteDeFraisPortable.Model;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ExternalRedirectionLinkResponse : BaseResponse, IWithRediretionLink
    {
        [JsonConstructor]
        public ExternalRedirectionLinkResponse()
        {
        }

        public ExternalRedirectionLinkResponse(ResultCodeEnum code, string message, bool hasSSO, string redirectionLink = null, string domainName = null, PartnerSettingsResult partnerSettings = null) : base(code, message)
        {
            RedirectionLink = redirectionLink;
            HasSSO = hasSSO;
            DomainName = domainName;
            PartnerSettings = partnerSettings;
        }

        [DataMember]
        public bool HasSSO { get; set; }

        [DataMember]
        public string RedirectionLink { get; set; }

        [DataMember]
        public string DomainName { get; set; }

        [DataMember]
        public PartnerSettingsResult PartnerSettings { get; set; }
    }
}
