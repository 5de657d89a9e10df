using System.Runtime.Serialization;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.WebService.Api.Interfaces;
using Newtonsoft.Json;
using System.ComponentModel;
using Bratera.Service.Common;

namespace NoteDeFraisPortable.WebService.Api.Input
{
    /// <summary>
    /// Data contract for adding, updating or deleting a payment card for a user of a company, in
    /// the same namespace as the other inputs.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ManagePaymentInstrumentInput : IManagePaymentInstrumentInput
    {
        /// <summary>
        /// Parameterless constructor kept for serializers that build the object before filling its
        /// properties.
        /// </summary>
        public ManagePaymentInstrumentInput()
        {

        }

        /// <summary>
        /// Unlike ManageCompanyUserInput, ExternalId here identifies the card and the user is
        /// carried separately in UserExternalId.
        /// </summary>
        public ManagePaymentInstrumentInput(string externalId, string cardKey, string cardName, CardTypeEnum cardType, CardStateEnum cardState, string userExternalId, string clientCode, AddOrUpdateOrDeleteOperationType operationType)
        {
            ExternalId = externalId;
            CardKey = cardKey;
            CardName = cardName;
            CardType = cardType;
            CardState = cardState;
            UserExternalId = userExternalId;
            ClientCode = clientCode;
            OperationType = operationType;
        }

        /// <summary>
        /// Unique external identifier of the card.
        /// </summary>
        [DataMember(IsRequired = true)]
        [Description("Unique external identifier of the card.")]
        public string ExternalId { get; set; }

        /// <summary>
        /// Key of the card.
        /// </summary>
        [DataMember(IsRequired = true)]
        [Description("Key of the card.")]
        public string CardKey { get; set; }

        /// <summary>
        /// Name of the card.
        /// </summary>
        [DataMember(IsRequired = true)]
        [Description("Name of the card.")]
        public string CardName { get; set; }

        /// <summary>
        /// Enum attribute which is the type of the card: <see cref="CardTypeEnum"/>.
        /// </summary>
        [DataMember(IsRequired = true)]
        [Description("Enum attribute which is the type of the card: ")]
        public CardTypeEnum CardType { get; set; }

        /// <summary>
        /// Enum attribute which is the state of the card: <see cref="CardStateEnum"/>.
        /// </summary>
        [DataMember(IsRequired = true)]
        [Description("Enum attribute which is the state of the card: ")]
        public CardStateEnum CardState { get; set; }

        /// <summary>
        /// Unique external identifier of the user.
        /// </summary>
        [DataMember(IsRequired = true)]
        [Description("Unique external identifier of the user.")]
        public string UserExternalId { get; set; }

        /// <summary>
        /// Unique external identifier of the company.
        /// </summary>
        [DataMember(IsRequired = true)]
        [Description("Unique external identifier of the company.")]
        public string ClientCode { get; set; }

        /// <summary>
        /// Enum attribute which is the type of operation: <see cref="AddOrUpdateOrDeleteOperationType"/>.
        /// </summary>
        [DataMember(IsRequired = true)]
        [Description("Enum attribute which is the type of operation: ")]
        public AddOrUpdateOrDeleteOperationType OperationType { get; set; }
    }
}
