/*
 * Response that carries a user with its login and an optional consent URL next to the BaseResponse
 * code and message. The three-argument constructor leaves ConsentUrl null, and the four-argument
 * one sets both values.
 */
using Bratera.Service;
using NoteDeFraisPortable.Model;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class UpdateUserResponse : BaseResponse
    {
        [DataMember]
        public UserAndLogin User { get; set; }
        [DataMember]
        public string ConsentUrl { get; set; }

        [JsonConstructor]
        public UpdateUserResponse() :
        base()
        {
        }

        public UpdateUserResponse(ResultCodeEnum code, string message, UserAndLogin user) :
            base(code, message)
        {
            User = user;
        }

        public UpdateUserResponse(ResultCodeEnum code, string message, UserAndLogin user, string consentUrl) : base(code, message)
        {
            User = user;
            ConsentUrl = consentUrl;
        }
    }
}
