/*
 * Response for adding a card transaction. It reports the company client code, the payment
 * instrument's external id and the transaction's external id alongside the base code and message.
 */
using Bratera.Service;
using NoteDeFraisPortable.WebService.Api.Interfaces;
using System.ComponentModel;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace NoteDeFraisPortable.WebService.Api.Response
{
    public class AddTransactionResponse : BaseResult, IManageCompanyResponse, IManagePaymentInstrumentResponse, IWithExternalId
    {
        [JsonConstructor]
        public AddTransactionResponse() { }

        /// <summary>
        /// The last argument, transactionExternalId, is stored in the ExternalId property.
        /// </summary>
        public AddTransactionResponse(ResultCodeEnum resultCode, string message, string clientCode, string cardExternalId, string transactionExternalId)
            : base(resultCode, message)
        {
            ClientCode = clientCode;
            CardExternalId = cardExternalId;
            this.ExternalId = transactionExternalId;
        }

        [Description("Unique external identifier of the company.")]
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public string ClientCode { set; get; }

        [Description("Unique external identifier of the payment instrument.")]
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public string CardExternalId { set; get; }

        /// <summary>
        /// The property is named ExternalId for IWithExternalId, but both the data contract and
        /// Json.NET serialize it as TransactionExternalId. Clients therefore never see the name
        /// ExternalId.
        /// </summary>
        [Description("Unique external identifier of the transaction.")]
        [DataMember(EmitDefaultValue = false, IsRequired = false, Name = "TransactionExternalId")]
        [JsonProperty(PropertyName = "TransactionExternalId")]
        public string ExternalId { set; get; }

    }
} 
