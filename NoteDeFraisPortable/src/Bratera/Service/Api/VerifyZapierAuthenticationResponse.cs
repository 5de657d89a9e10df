/*
 * Response holding one company name, serializable through both DataContract serializers and
 * Json.NET, with only Name written as a data member.
 */
using Newtonsoft.Json;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Bratera.Service.Api
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class VerifyZapierAuthenticationResponse
    {
        /// <summary>
        /// Json.NET creates instances through this empty constructor and then fills Name through
        /// its setter.
        /// </summary>
        [JsonConstructor]
        public VerifyZapierAuthenticationResponse()
        {

        }

        public VerifyZapierAuthenticationResponse(string companyName)
        {
            Name = companyName;
        }
        [DataMember]
        [Description("Name of the company.")]
        public string Name { get; set; }
    }
}
