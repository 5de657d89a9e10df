/*
 * Extends BaseResponse with currency, language and country strings, lists of sign-up currencies
 * and countries, and an EmailNature value. It declares no constructor, so the lists start null and
 * EmailNature starts at its enum default.
 */
using Bratera.Foundations.Globalization;
using Bratera.Service;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class OneClickSignUpResult : BaseResponse
    {
        [DataMember]
        public string Currency { get; set; }

        [DataMember]
        public string Language { get; set; }

        [DataMember]
        public string Country { get; set; }

        [DataMember]
        public List<CurrencyFromJson> SignupCurrencies { get; set; }

        [DataMember]
        public List<Country> SignupCountries { get; set; }

        [DataMember]
        public EmailNature EmailNature { get; set; }
    }
}
