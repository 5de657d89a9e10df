namespace NoteDeFraisPortable.WebService.Api.Response
{
    using Bratera.Service.Common;
    using Newtonsoft.Json;
    using NoteDeFraisPortable.Model;
    using NoteDeFraisPortable.WebService.Api.Interfaces;
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    /// <summary>
    /// Return the Payment Instrument.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class PaymentInstrumentResponse : IPaymentInstrumentPublicAPI
    {
        /// <summary>
        /// Gets or sets unique identifier of the payment instrument.
        /// </summary>
        [Description("Unique identifier of the payment instrument.")]
        [DataMember]
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets name of the payment instrument.
        /// </summary>
        [Description("Name of the payment instrument.")]
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the unique Guid of the owner of the card.
        /// </summary>
        [Description("Unique identifier of the payment instrument's owner.")]
        [DataMember]
        public Guid OwnerId { get; set; }

        /// <summary>
        /// Gets or sets Description of the payment instrument.
        /// </summary>
        [Description("Description of the payment instrument.")]
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets specifies if the payment instrument is active or not.
        /// </summary>
        [Description("Specifies if the payment instrument is active or not.")]
        [DataMember]
        public bool? IsActive { get; set; }

        /// <summary>
        /// Gets or sets the payment instrument type.
        /// </summary>
        [Description("Type of the payment instrument : " +
            "\r\n BusinessCard = 0, PayPal = 1, CreditCard = 2, RevolvingCredit = 3")]
        [DataMember]
        public PaymentInstrumentType InstrumentType { get; set; }

        /// <summary>
        /// Gets or sets the account type.
        /// </summary>
        [Description("Type of the payment instrument account : " +
            "\r\n Personal = 0, Perso = 16384, HT = 65536")]
        [DataMember]
        public PaymentInstrumentAccountType? AccountType { get; set; }

        /// <summary>
        /// Gets or sets the last digits.
        /// </summary>
        [Description("Last digits of the payment instrument.")]
        [DataMember]
        public string LastDigits { get; set; }

        /// <summary>
        /// Gets or sets the card key.
        /// </summary>
        [Description("Card key of the payment instrument.")]
        [DataMember]
        public string CardKey { get; set; }

        /// <summary>
        /// Gets or sets the journal code.
        /// </summary>
        [Description("Journal code of the payment instrument.")]
        [DataMember]
        public string JournalCode { get; set; }

        /// <summary>
        /// Gets or sets the auxiliary account code.
        /// </summary>
        [Description("Auxiliary account of the payment instrument.")]
        [DataMember]
        public string Auxiliary { get; set; }

        /// <summary>
        /// Gets or sets the account number code.
        /// </summary>
        [Description("Account number of the payment instrument.")]
        [DataMember]
        public string AccountNumber { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PaymentInstrumentResponse"/> class.
        /// </summary>
        /// <param name="id"> Unique identifier of the payment instrument.</param>
        /// <param name="name">Name of the payment instrument.</param>
        /// <param name="description">Description of the payment instrument.</param>
        /// <param name="isActive">Specifies if the payment instrument is active or not.</param>
        /// <param name="instrumentType">The payment instrument type.</param>
        /// <param name="accountType">The account type.</param>
        /// <param name="lastDigits">The last digits.</param>
        /// <param name="cardKey">The card key.</param>
        /// <param name="journalCode">The journal code.</param>
        /// <param name="auxiliary">The auxiliary account code.</param>
        /// <param name="accountNumber">The account number code.</param>
        /// <param name="userId">The unique identifier of the user.</param>
        public PaymentInstrumentResponse(Guid id, string name, string description, bool? isActive, PaymentInstrumentType instrumentType, PaymentInstrumentAccountType? accountType, string lastDigits, string cardKey, string journalCode, string auxiliary, string accountNumber, Guid userId)
        {
            // Each argument goes to the property of the same meaning, except userId which becomes
            // OwnerId.
            this.Id = id;
            this.Name = name;
            this.Description = description;
            // IsActive is nullable, so a missing value stays null rather than turning into false.
            this.IsActive = isActive;
            this.InstrumentType = instrumentType;
            // A null account type is kept as null.
            this.AccountType = accountType;
            this.LastDigits = lastDigits;
            this.CardKey = cardKey;
            this.JournalCode = journalCode;
            this.Auxiliary = auxiliary;
            this.AccountNumber = accountNumber;
            // The owner is taken from userId, given last in the argument list though OwnerId is
            // declared third.
            this.OwnerId = userId;
        }
    }
}
