/*
 * Generic response for a password change that returns the user's mail and a login result typed by
 * T. T must derive from ALoginResult, so it is a reference type and can be null. Json.NET builds
 * it through the parameterless constructor.
 */
using System.Runtime.Serialization;
using Bratera.Service;
using Bratera.Service.Common;
using Newtonsoft.Json;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class UpdateUserPasswordResponse<T> : BaseResponse where T : ALoginResult
    {
        [JsonConstructor]
        public UpdateUserPasswordResponse() : base()
        {
        }

        public UpdateUserPasswordResponse(ResultCodeEnum code, string message, string userMail, T loginResult = null) : base(code, message)
        {
            UserMail = userMail;
            // LoginResult is only assigned when given; otherwise it keeps its default of null.
            if (loginResult != null)
            {
                LoginResult = loginResult;
            }
        }

        [DataMember]
        public string UserMail { get; set; }
        [DataMember]
        public T LoginResult { get; set; }
    }
}
