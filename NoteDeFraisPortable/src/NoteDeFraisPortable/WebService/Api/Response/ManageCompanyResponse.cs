using System.ComponentModel;
using System.Runtime.Serialization;
using Bratera.Service;
using Bratera.Service.Common;
using Newtonsoft.Json;
using NoteDeFraisPortable.WebService.Api.Interfaces;

namespace NoteDeFraisPortable.WebService.Api.Response
{
    /// <summary>
    /// Return response of ManageCompany.
    /// </summary>
    public class ManageCompanyResponse : BaseResult, IWithExternalId
    {
        /// <summary>
        /// Constructor for deserialization.
        /// </summary>
        [JsonConstructor]
        public ManageCompanyResponse()
        {
        }

        /// <summary>
        /// Constructor to ManageCompanyResponse.
        /// </summary>
        /// <param name="resultCode">The enum code error.</param>
        /// <param name="clientCode">Unique external identifier of the company.</param>
        /// <param name="message">The error message.</param>
        public ManageCompanyResponse(ResultCodeEnum resultCode, string message, string clientCode) : base(resultCode, message)
        {
            // The client code is stored as ExternalId, which serializes under the name ClientCode
            // for both DataContract and Json.
            ExternalId = clientCode;
        }

        /// <inheritdoc />
        [Description("Unique external identifier of the company.")]
        [DataMember(EmitDefaultValue = false, IsRequired = false, Name = "ClientCode")]
        [JsonProperty(PropertyName = "ClientCode")]
        public string ExternalId { get; set; }
    }
}
