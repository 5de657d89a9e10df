using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model.SocialSSO
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class SocialAuth
    {
        [DataMember]
        public SocialSSoProviderType Provider { get; set; }

        /// <summary>
        /// The token the provider gave at sign-in, checked by the server.
        /// </summary>
        [DataMember]
        public string TokenId { get; set; }
    }
}
