/*
 * Stores payment instrument details as strings, with four constructors for different inputs: raw
 * fields, numeric expiration month and year, a card with country and bank code, or only an
 * instrument type. The expiration stays one string that BillingPaymentDetails splits back into
 * month and year.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bratera.Service.Common.Payment
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class BillingPaymentDetailsInDb
    {
        [JsonConstructor]
        protected BillingPaymentDetailsInDb()
        { }
        public BillingPaymentDetailsInDb(string cardHolder, string expirationDate, string cardNumber, string token, string type)
        {
            CardHolder = cardHolder;
            ExpirationDate = expirationDate;
            CardNumber = cardNumber;
            Token = token;
            Type = type;
        }

        public BillingPaymentDetailsInDb(long expirationMonth, long expirationYear, string cardNumber, string token, string type, string cardHolderName)
        {
            CardHolder = cardHolderName;
            // Formats as month/year with the invariant culture and no padding, so month 3 and year
            // 27 give "3/27".
            ExpirationDate = String.Format(CultureInfo.InvariantCulture, "{0}/{1}", expirationMonth, expirationYear);
            // Twelve X characters are prefixed to the given number, so "1234" is stored as
            // "XXXXXXXXXXXX1234"; the token argument is not stored and Token is set to empty.
            CardNumber = "XXXXXXXXXXXX" + cardNumber;
            Token = string.Empty;
            Type = type;
        }

		public BillingPaymentDetailsInDb(string cardNumber, string cardHolderName, string type, string country, string bankCode, string token)
		{
			// An empty expiration splits into one part, which TryExtractMonthYearFromExpirationStr
			// rejects, so IsExpired reports false for it; the token argument is again not stored.
			ExpirationDate = string.Empty;
			CardHolder = cardHolderName;
			CardNumber = "XXXXXXXXXXXX" + cardNumber;
			Token = string.Empty;
			Type = type;
			Country = country;
			BankCode = bankCode;
		}

		/// <summary>
		/// Only Type is set; every other member stays null.
		/// </summary>
		public BillingPaymentDetailsInDb(string companyPayementInstrumentType)
		{ 
			Type = companyPayementInstrumentType;
		}

		[DataMember]
        public string CardHolder { get; set; }
        [DataMember]
        public string ExpirationDate { get; set; }
        [DataMember]
        public string CardNumber { get; set; }
        [DataMember]
        public string Token { get; set; }
        [DataMember]
        public string Type { get; set; }

        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public string Country { get; set; }
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public string BankCode { get; set; }
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public PaymentProviderType? Acquirer { get; set; }
    }
}
