using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService
{
    /// <summary>
    /// Company details the app sends after sign-up: identity, address, size and industry.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class UpdateCompanyInput
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Address { get; set; }

        [DataMember]
        public int? CompanySize { get; set; }

        [DataMember]
        public string CompanyIndustry { get; set; }
    }
}
