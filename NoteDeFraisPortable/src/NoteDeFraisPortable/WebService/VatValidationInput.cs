/*
 * Immutable request for VAT validation, holding the amount, location, currency, optional tips and
 * VAT-free part, the VAT lines and an optional date. The setters are private, so outside code can
 * only set values through the constructor or through deserialization.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class VatValidationInput
    {
        [DataMember]
        public decimal Value { get; private set; }

        [DataMember]
        public string CountryCode { get; private set; }

        [DataMember]
        public string City { get; private set; }

        [DataMember]
        public string Currency { get; private set; }

        [DataMember]
        public decimal? Tips { get; private set; }

        [DataMember]
        public decimal? VatFreeAmount { get; private set; }

        /// <summary>
        /// Each entry pairs a percentage with an amount. Tuple element names exist only at compile
        /// time, so the serialized form uses Item1 and Item2.
        /// </summary>
        [DataMember]
        public List<(decimal vatPercentage, decimal vatAmount)> Vats { get; private set; }
        [DataMember]
        public DateTime? Date { get; private set; }

        /// <summary>
        /// Stores the list reference as given, so a null or empty list passes through unchanged.
        /// </summary>
        public VatValidationInput(decimal value, string countryCode, string city, string currency, decimal? tips, decimal? vatFreeAmount, List<(decimal vatPercentage, decimal vatAmount)> vats, DateTime? date)
        {
            Value = value;
            CountryCode = countryCode;
            City = city;
            Currency = currency;
            Tips = tips;
            VatFreeAmount = vatFreeAmount;
            Vats = vats;
            Date = date;
        }
    }
}
