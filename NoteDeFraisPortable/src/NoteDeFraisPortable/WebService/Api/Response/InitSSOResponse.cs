/*
 * Extends the shared BaseResult with a URI for starting single sign-on, so the result code and
 * message travel in the same object as the redirection link.
 */
using Bratera.Service;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService.Api.Response
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class InitSSOResponse : BaseResult
    {
        /// <summary>
        /// BaseResult stores the result code and message; only the URI is assigned here, unchanged.
        /// </summary>
        public InitSSOResponse(ResultCodeEnum resultCode, string message, string redirectionUri) : base(resultCode, message)
        {
            this.RedirectionUri = redirectionUri;
        }

        [DataMember]
        [Description("The redirection URI that will call an API that will redirect the user to his account.")]
        public string RedirectionUri { get; set; }
    }
}
