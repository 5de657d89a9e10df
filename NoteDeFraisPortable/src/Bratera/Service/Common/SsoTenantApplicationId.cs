using System;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Model;

namespace Bratera.Service.Common
{
    /// <summary>
    /// The tenant application id of one sign-on type.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class SsoTenantApplicationId
    {
        [DataMember]
        public SSOType Type { get; set; }

        [DataMember]
        public Guid TenantApplicationId { get; set; }
    }
}
