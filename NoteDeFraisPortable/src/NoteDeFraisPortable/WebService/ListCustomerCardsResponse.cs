/*
 * Response listing a customer's payment methods, each a PaymentCard holding either card details or
 * bank account details. The response has a single constructor, and its list stays null when none
 * is passed.
 */
using Bratera.Service;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ListCustomerCardsResponse : BaseResponse
    {

        [DataMember]
        public List<PaymentCard> PaymentCards { get; set; }

        public ListCustomerCardsResponse(ResultCodeEnum code, string message, List<PaymentCard> paymentCards = null) : base(code, message)
        {
            PaymentCards = paymentCards;
          
        }
    }

    /// <summary>
    /// Payment method record whose Type depends on the constructor used: the card constructor
    /// writes "card", the bank constructor writes "sepa_debit", and the empty constructor leaves
    /// Type null.
    /// </summary>
    public class PaymentCard{
        public PaymentCard()
        {

        }

        public PaymentCard(string id, string lastFourDigits, long expirationMonth, long expirationYear, string brand, string holder, bool isDefault)
        {
            Id = id;
            LastFourDigits = lastFourDigits;
            ExpirationMonth = expirationMonth;
            ExpirationYear = expirationYear;
            Brand = brand;
            Holder = holder;
            IsDefault = isDefault;
            Type = "card";
        }

        /// <summary>
        /// Bank form: expiration month and year stay 0 and Brand stays null, so ExpirationDateStr
        /// yields "0/0" for these records.
        /// </summary>
        public PaymentCard(string id, string lastFourDigits, string country, string bankCode, string holder, bool isDefault)
        {
            Id = id;
            LastFourDigits = lastFourDigits;
            Holder = holder;
            IsDefault = isDefault;
            Country = country;
            BankCode = bankCode;
            Type = "sepa_debit";
        }

        [DataMember]
        public string Id { get; set; }
        [DataMember]
        public string LastFourDigits { get; set; }
        [DataMember]
        public long ExpirationMonth { get; set; }
        [DataMember]
        public long ExpirationYear { get; set; }
        [DataMember]
        public string Brand { get; set; }
        [DataMember]
        public string Holder { get; set; }
        [DataMember]
        public bool IsDefault { get; set; }
        [DataMember]
        public string Type { get; set; }
        [DataMember]
        public string Country { get; set; }
        [DataMember]
        public string BankCode { get; set; }
        /// <summary>
        /// Built on each read and not a data member. A month of 7 produces "7/" followed by the
        /// year, with no zero padding.
        /// </summary>
        public string ExpirationDateStr {
            get
            {
                return $"{ExpirationMonth}/{ExpirationYear}";
            }
        }
        [DataMember]
        public string CardNumberStr {
            get
            {
                // Twelve X characters followed by the stored digits, so "1234" gives
                // XXXXXXXXXXXX1234, and a null LastFourDigits gives only the twelve X.
                return $"XXXXXXXXXXXX{LastFourDigits}";
            }
        }
    }

}
