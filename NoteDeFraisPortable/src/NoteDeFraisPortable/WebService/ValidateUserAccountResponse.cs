/*
 * Account-validation response for regular users that adds a login result. Unlike the partner
 * variant, it also passes a flag for hiding the terms of service.
 */
using System.Runtime.Serialization;
using Bratera.Service;
using Bratera.Service.Common;
using Newtonsoft.Json;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ValidateUserAccountResponse : BaseValidateUserAccountResponse
    {
        [DataMember]
        public LoginResult LoginResult { get; set; }

        /// <summary>
        /// The terms-of-service flag defaults to false, so it is only hidden when a caller asks for
        /// it explicitly.
        /// </summary>
        public ValidateUserAccountResponse(ResultCodeEnum code, string message, UserValidationResult validationResult, LoginResult loginResult = null, string firstName = null, string lastName = null, string currency = null, string countryCode = null, bool shouldHideTermsOfService = false) : base(code, message, validationResult, firstName, lastName, currency, countryCode, shouldHideTermsOfService)
        {
            LoginResult = loginResult;
        }
    }
}
