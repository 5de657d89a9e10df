/*
 * Login result that adds the user's language to the fields of BaseResult. It has only an empty
 * constructor, so UserLanguage is assigned afterwards.
 */
using NoteDeFraisPortable.WebService.Api.Response;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class LoginWithMicrosoftGraphJwtResponse : BaseResult
    {
        [DataMember]
        public string UserLanguage { get; set; }
        public LoginWithMicrosoftGraphJwtResponse()

        {
        }

    }
}
