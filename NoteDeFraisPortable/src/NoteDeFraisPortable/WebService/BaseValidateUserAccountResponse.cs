/*
 * Answers an account validation request with the base code and message and the validation result.
 * It also carries optional profile details: names, currency, country code and whether to hide the
 * terms of service.
 */
using System;
using System.Runtime.Serialization;
using Bratera.Service;
using Bratera.Service.Common;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class BaseValidateUserAccountResponse : BaseResponse
    {
        [DataMember]
        public UserValidationResult ValidationResult { get; set; }

        [DataMember]
        public String FirstName { get; set; }

        [DataMember]
        public String LastName { get; set; }

        [DataMember]
        public String Currency { get; set; }

        [DataMember]
        public string CountryCode { get; set; }

        [DataMember]
        public bool ShouldHideTermsOfService { get; set; }

        /// <summary>
        /// Only the code, message and validation result are required. Every other value defaults to
        /// null, and the terms-of-service flag defaults to false, so a caller can report a result
        /// without any profile data.
        /// </summary>
        public BaseValidateUserAccountResponse(ResultCodeEnum code, string message, UserValidationResult validationResult, string firstName = null, string lastName = null, string currency = null, string countryCode = null, bool shouldHideTermsOfService = false) :
           base(code, message)
        {
            ValidationResult = validationResult;
            FirstName = firstName;
            LastName = lastName;
            Currency = currency;
            CountryCode = countryCode;
            ShouldHideTermsOfService = shouldHideTermsOfService;
        }
    }
}
