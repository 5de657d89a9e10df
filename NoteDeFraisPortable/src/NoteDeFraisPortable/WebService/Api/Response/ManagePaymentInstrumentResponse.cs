using System.ComponentModel;
using System.Runtime.Serialization;
using Bratera.Service;
using Bratera.Service.Common;
using Newtonsoft.Json;
using NoteDeFraisPortable.WebService.Api.Interfaces;

namespace NoteDeFraisPortable.WebService.Api.Response
{
    /// <summary>
    /// Return response of ManagePaymentInstrument.
    /// </summary>
    public class ManagePaymentInstrumentResponse : BaseResult, IManageCompanyUserResponse
    {
        /// <summary>
        /// Constructor for deserialization.
        /// </summary>
        [JsonConstructor]
        public ManagePaymentInstrumentResponse()
        {
        }

        /// <summary>
        /// Constructor to ManagePaymentInstrumentResponse.
        /// </summary>
        /// <param name="resultCode">The enum code error.</param>
        /// <param name="clientCode">Unique external identifier of the company.</param>
        /// <param name="message">The error message.</param>
        /// <param name="userExternalId">Unique external identifier of the user.</param>
        /// <param name="cardExternalId">Unique external identifier of the card.</param>
        public ManagePaymentInstrumentResponse(ResultCodeEnum resultCode, string message, string clientCode, string userExternalId, string cardExternalId) : base(resultCode, message)
        {
            // The three identifiers come in the order company, user, card; swapping the string
            // arguments would still compile but mislabel them.
            ClientCode = clientCode;
            // UserExternalId here is a plain property, unlike the company-user response where it
            // is the wire name of ExternalId.
            UserExternalId = userExternalId;
            // The card identifier takes the ExternalId slot and is sent as CardExternalId.
            ExternalId = cardExternalId;
        }

        /// <inheritdoc />
        [Description("Unique external identifier of the company.")]
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public string ClientCode { get; set; }

        /// <inheritdoc />
        [Description("Unique external identifier of the user.")]
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public string UserExternalId { get; set; }

        /// <summary>
        /// Unique external identifier of the card.
        /// </summary>
        [Description("Unique external identifier of the card.")]
        [DataMember(EmitDefaultValue = false, IsRequired = false, Name = "CardExternalId")]
        [JsonProperty(PropertyName = "CardExternalId")]
        public string ExternalId { get; set; }
    }
}
