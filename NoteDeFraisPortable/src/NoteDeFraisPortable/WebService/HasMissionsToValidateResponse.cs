/*
 * Response holding a missions count. The count constructor passes no result code or message, so
 * BaseResponse keeps its parameterless defaults.
 */
using Bratera.Service;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class HasMissionsToValidateResponse : BaseResponse
    {
        [DataMember]
        public int MissionsCount { get; set; }

        [JsonConstructor]
        public HasMissionsToValidateResponse() { }

        public HasMissionsToValidateResponse(int missionsCount) { MissionsCount = missionsCount; }
    }
}
