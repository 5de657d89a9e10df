/*
 * Account-validation response for partner users that adds a partner login result to the base
 * validation data. No parameterless constructor is declared, so the class can only be built
 * through this constructor.
 */
using System.Runtime.Serialization;
using Bratera.Service;
using Bratera.Service.Common;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ValidatePartnerUserAccountResponse : BaseValidateUserAccountResponse
    {
        [DataMember]
        public PartnerLoginResult LoginResult { get; set; }

        /// <summary>
        /// All trailing arguments default to null and go to the base unchanged, except the login
        /// result, which is kept here.
        /// </summary>
        public ValidatePartnerUserAccountResponse(ResultCodeEnum code, string message, UserValidationResult validationResult, PartnerLoginResult partnerLoginResult = null, string firstName = null, string lastName = null, string currency = null, string countryCode = null) : base(code, message, validationResult, firstName, lastName, currency, countryCode)
        {
            LoginResult = partnerLoginResult;
        }
    }
}
