/*
 * Response that adds an extended mission to the code and message of BaseResponse. Json.NET builds
 * it through the parameterless constructor, and code builds it through the other one.
 */
using System.Runtime.Serialization;
using Bratera.Service;
using Newtonsoft.Json;
using NoteDeFraisPortable.Model;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class UpdateMissionStateResponse: BaseResponse
    {
        [DataMember]
        public ExtendedMission Mission { get; set; }

        [JsonConstructor]
        public UpdateMissionStateResponse() : base() { }

        /// <summary>
        /// The mission is optional and stays null when omitted.
        /// </summary>
        public UpdateMissionStateResponse(ResultCodeEnum code, string message, ExtendedMission mission = null) : base(code, message)
        {
            Mission = mission;
        }
    }
}
