using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.Serialization;
using Bratera.Service.Common;
using Bratera.Service.Common.Model;
using Newtonsoft.Json;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.WebService.Api.Interfaces;

namespace NoteDeFraisPortable.WebService.Api.Input
{
    /// <summary>
    /// Transaction entry model when using the billing api adding transactions.
    /// </summary>
    /// <seealso cref="NoteDeFraisPortable.WebService.Api.Interfaces.IAddTransactionInput" />
    /// <seealso cref="NoteDeFraisPortable.WebService.Api.Interfaces.IWithExternalId" />
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/VelmemexTechData")]
    public class AddTransactionInput : IAddTransactionInput, IWithExternalId
    {
        // Needed for MVC DataBinding
        public AddTransactionInput()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AddTransactionInput"/> class.
        /// </summary>
        /// <param name="clientCode">The client code.</param>
        /// <param name="cardExternalId">The card external identifier.</param>
        /// <param name="transactionExternalId">The transaction external identifier.</param>
        /// <param name="transactionDate">The transaction date.</param>
        /// <param name="transactionDirection">The transaction direction.</param>
        /// <param name="valueInCurrency">The value in currency.</param>
        /// <param name="currency">The currency.</param>
        /// <param name="valueInLocalCurrency">The value in local currency.</param>
        /// <param name="mccCode">The MCC code.</param>
        /// <param name="merchantName">Name of the merchant.</param>
        /// <param name="merchantAddress">The merchant address.</param>
        /// <param name="merchantCountry">The merchant country.</param>
        /// <param name="commissionValue">The commission value.</param>
        /// <param name="vatRate">The vat rate.</param>
        /// <param name="vatValue">The vat value.</param>
        public AddTransactionInput(string clientCode, string cardExternalId, string transactionExternalId, DateTime transactionDate,
            BillingTransactionEnum transactionDirection, decimal valueInCurrency, string currency, decimal valueInLocalCurrency,
            string mccCode, string merchantName, string merchantAddress, string merchantCountry, decimal commissionValue, decimal? vatRate = null, decimal? vatValue = null)
        {
            // The date is stored as text, and the DateTime getter parses it back, so only the
            // string travels over the wire.
            ClientCode = clientCode;
            CardExternalId = cardExternalId;
            ExternalId = transactionExternalId;
            // The round-trip format gives the ISO 8601 form the description advertises, e.g.
            // 2018-06-04T08:30:15.0230000Z, keeping milliseconds and the time zone marker.
            TransactionDateStr = transactionDate.ToString("o", CultureInfo.InvariantCulture);
            // The direction and amounts are copied as given. Sign and currency consistency between
            // ValueInCurrency and ValueInLocalCurrency are not checked here.
            TransactionDirection = transactionDirection;
            ValueInCurrency = valueInCurrency;
            Currency = currency;
            ValueInLocalCurrency = valueInLocalCurrency;
            MCCCode = mccCode;
            MerchantName = merchantName;
            MerchantAddress = merchantAddress;
            MerchantCountry = merchantCountry;
            CommissionValue = commissionValue;
            // VAT rate and value are optional and stay null when the partner omits them. Zero
            // would mean an explicit zero VAT instead.
            VATRate = vatRate;
            VATValue = vatValue;
        }

        /// <summary>
        /// Gets or sets the unique external identifier of the company. Mandatory.
        /// </summary>
        /// <value>
        /// The client code.
        /// </value>
        [DataMember(IsRequired = true), Description("Unique external identifier of the company.")]
        public string ClientCode { get; set; }

        /// <summary>
        /// Gets or sets the unique external identifier of the card. Mandatory.
        /// </summary>
        /// <value>
        /// The card external identifier.
        /// </value>
        [DataMember(IsRequired = true), Description("Unique external identifier of the card.")]
        public string CardExternalId { get; set; }

        /// <summary>
        /// Gets or sets the unique external identifier of the transaction. Mandatory.
        /// </summary>
        /// <value>
        /// The external identifier returned by the partner.
        /// </value>
        [DataMember(IsRequired = true, Name = "TransactionExternalId"), Description("Unique external identifier of the transaction.")]
        [JsonProperty(PropertyName = "TransactionExternalId")]
        public string ExternalId { get; set; }

        /// <summary>
        /// Gets or sets the date of the transaction. Mandatory.
        /// It respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z
        /// </summary>
        /// <value>
        /// The transaction date.
        /// </value>
        [DataMember(IsRequired = true, Name = nameof(TransactionDate))]
        public string TransactionDateStr { get; set; }

        /// <summary>
        /// Gets or sets the date of the transaction. Mandatory.
        /// </summary>
        /// <value>
        /// The transaction date.
        /// </value>
        [Description("Date of the transaction. It respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z.")]
        public DateTime TransactionDate => SerializationHelpers.ParseStringToDateTime(TransactionDateStr) ?? DateTime.UtcNow;

        /// <summary>
        /// Gets or sets the transaction direction. Mandatory.
        /// </summary>
        /// <value>
        /// The transaction direction.
        /// </value>
        [DataMember(IsRequired = true), Description("Enum attribute which represents the direction of the transaction: ")]
        public BillingTransactionEnum TransactionDirection { get; set; }

        /// <summary>
        /// Gets or sets the value in currency. Mandatory.
        /// </summary>
        /// <value>
        /// The value in currency.
        /// </value>
        [DataMember(IsRequired = true), Description("Value of the transaction in its currency.")]
        public decimal ValueInCurrency { get; set; }

        /// <summary>
        /// Gets or sets the currency. Mandatory.
        /// </summary>
        /// <value>
        /// The currency.
        /// </value>
        [DataMember(IsRequired = true), Description("Currency of the transaction: EUR, USD....")]
        public string Currency { get; set; }

        /// <summary>
        /// Gets or sets the value in local currency. Mandatory.
        /// </summary>
        /// <value>
        /// The value in local currency.
        /// </value>
        [DataMember(IsRequired = true), Description("Value of the transaction in the currency of its user.")]
        public decimal ValueInLocalCurrency { get; set; }

        /// <summary>
        /// Gets or sets the MCC code. Mandatory.
        /// </summary>
        /// <value>
        /// The MCC code.
        /// </value>
        [DataMember(IsRequired = true), Description("Merchant category code of the transaction.")]
        public string MCCCode { get; set; }

        /// <summary>
        /// Gets or sets the name of the merchant. Mandatory.
        /// </summary>
        /// <value>
        /// The name of the merchant.
        /// </value>
        [DataMember(IsRequired = true), Description("Merchant name of the transaction.")]
        public string MerchantName { get; set; }

        /// <summary>
        /// Gets or sets the merchant address. Mandatory.
        /// </summary>
        /// <value>
        /// The merchant address.
        /// </value>
        [DataMember(IsRequired = true), Description("Merchant address of the transaction.")]
        public string MerchantAddress { get; set; }

        /// <summary>
        /// Gets or sets the merchant country. Mandatory.
        /// </summary>
        /// <value>
        /// The merchant country.
        /// </value>
        [DataMember(IsRequired = true), Description("Merchant country of the transaction: FR, ES....")]
        public string MerchantCountry { get; set; }

        /// <summary>
        /// Gets or sets the commission value. Mandatory.
        /// </summary>
        /// <value>
        /// The commission value.
        /// </value>
        [DataMember(IsRequired = true), Description("Commission value of the transaction.")]
        public decimal CommissionValue { get; set; }


        /// <summary>
        /// Gets or sets the vat rate.
        /// </summary>
        /// <value>
        /// The vat rate.
        /// </value>
        [DataMember(IsRequired = false), Description("VAT rate of the transaction.")]
        public decimal? VATRate { get; set; }

        /// <summary>
        /// Gets or sets the vat value.
        /// </summary>
        /// <value>
        /// The vat value.
        /// </value>
        [DataMember(IsRequired = false), Description("VAT value of the transaction.")]
        public decimal? VATValue { get; set; }
    }
}
