/*
 * Serializable data-contract result that pairs a company identifier with its name.
 */
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService.Api
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class CompanyResultForAPI
    {
        [DataMember]
        public Guid CompanyId { get; set; }

        [DataMember]
        public string CompanyName { get; set; }

        /// <summary>
        /// Callers must pass both values, because the class declares no parameterless constructor.
        /// </summary>
        public CompanyResultForAPI(Guid companyId, string companyName)
        {
            CompanyId = companyId;
            CompanyName = companyName;
        }
    }
}
