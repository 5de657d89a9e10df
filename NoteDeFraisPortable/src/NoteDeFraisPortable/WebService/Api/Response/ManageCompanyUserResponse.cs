using System.ComponentModel;
using System.Runtime.Serialization;
using Bratera.Service;
using Bratera.Service.Common;
using Newtonsoft.Json;
using NoteDeFraisPortable.WebService.Api.Interfaces;

namespace NoteDeFraisPortable.WebService.Api.Response
{
    /// <summary>
    /// Return response of ManageCompanyUser.
    /// </summary>
    public class ManageCompanyUserResponse : BaseResult, IWithExternalId
    {
        /// <summary>
        /// Constructor for deserialization.
        /// </summary>
        [JsonConstructor]
        public ManageCompanyUserResponse()
        {
        }

        /// <summary>
        /// Constructor to ManageCompanyUserResponse.
        /// </summary>
        /// <param name="resultCode">The enum code error.</param>
        /// <param name="clientCode">Unique external identifier of the company.</param>
        /// <param name="message">The error message.</param>
        /// <param name="userExternalId">Unique external identifier of the user.</param>
        /// <param name="adminExternalId">Unique external identifier of the administrator.</param>
        public ManageCompanyUserResponse(ResultCodeEnum resultCode, string message, string clientCode, string userExternalId, string adminExternalId) : base(resultCode, message)
        {
            // ClientCode keeps its own name on the wire, while ExternalId below is renamed to
            // UserExternalId.
            ClientCode = clientCode;
            // The user identifier fills ExternalId, so code that uses IWithExternalId sees the
            // user, not the company.
            ExternalId = userExternalId;
            // EmitDefaultValue is false, so a null administrator identifier is left out of the
            // DataContract output rather than sent as null.
            AdminExternalId = adminExternalId;
        }

        /// <inheritdoc />
        [Description("Unique external identifier of the company.")]
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public string ClientCode { get; set; }

        /// <summary>
        /// Unique external identifier of the user.
        /// </summary>
        [Description("Unique external identifier of the user.")]
        [DataMember(EmitDefaultValue = false, IsRequired = false, Name = "UserExternalId")]
        [JsonProperty(PropertyName = "UserExternalId")]
        public string ExternalId { get; set; }

        /// <summary>
        /// Unique external identifier of the administrator.
        /// </summary>
        [Description("Unique external identifier of the administrator.")]
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public string AdminExternalId { get; set; }
    }
}
