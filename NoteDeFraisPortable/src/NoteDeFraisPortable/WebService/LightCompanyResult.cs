/*
 * Light view of a company: id, name, mail, and optionally its partner and signup source. Both
 * optional members are marked not required, so replies without them still deserialize.
 */
using System;
using System.Runtime.Serialization;
using Bratera.Service.Common;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class LightCompanyResult
    {
        [DataMember(IsRequired = false)]
        public PartnerResult Partner { get; set; }
        [DataMember]
        public Guid Id { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Mail { get; set; }
        [DataMember(IsRequired = false)]
        public Model.SignupSource? SignupSource { get; set; }
    }
}
