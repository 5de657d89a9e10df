/*
 * Response that returns the mail address linked to a reset-password link. The parameterless
 * constructor is private and serves Json.NET only.
 */
using System.Runtime.Serialization;
using Bratera.Service;
using Newtonsoft.Json;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ValidateResetPasswordLinkResponse : BaseResponse
    {
        [DataMember]
        public string UserMail { get; set; }

        [JsonConstructor]
        private ValidateResetPasswordLinkResponse() : base()
        {
        }

        /// <summary>
        /// The mail is required as an argument but may still be null.
        /// </summary>
        public ValidateResetPasswordLinkResponse(ResultCodeEnum code, string message, string userMail) : base(code, message)
        {
            UserMail = userMail;
        }
    }
}
