using System;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Model;

namespace Bratera.Service.Common
{
    /// <summary>
    /// One sign-on configuration of a company, kept on the device under its type.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class SsoSignOnConfig
    {
        [DataMember]
        public SSOType Type { get; set; }

        [DataMember]
        public Guid TenantApplicationId { get; set; }
    }
}
