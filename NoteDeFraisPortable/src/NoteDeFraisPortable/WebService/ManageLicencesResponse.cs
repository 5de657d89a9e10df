/*
 * Response to a licence change request, carrying result code, message and an optional session id
 * that stays null when the constructor is not given one.
 */
using Bratera.Service;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ManageLicencesResponse : BaseResponse
    {
        [JsonConstructor]
        public ManageLicencesResponse()
        {
        }

        public ManageLicencesResponse(ResultCodeEnum code, string message, string sessionId = null) : base(code, message)
        {
            SessionId = sessionId;
        }

        [DataMember]
        public string SessionId { get; set; }
    }
}
