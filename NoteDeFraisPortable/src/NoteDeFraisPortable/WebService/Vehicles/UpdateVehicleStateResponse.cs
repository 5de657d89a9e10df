/*
 * Response that returns an extended vehicle after a state change. Json.NET uses the parameterless
 * constructor.
 */
using System.Runtime.Serialization;
using Bratera.Service;
using Newtonsoft.Json;
using NoteDeFraisPortable.Model;

namespace NoteDeFraisPortable.WebService.Vehicles
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class UpdateVehicleStateResponse : BaseResponse
    {
        [DataMember]
        public ExtendedVehicle Vehicle { get; set; }

        [JsonConstructor]
        public UpdateVehicleStateResponse() : base()
        {
        }

        /// <summary>
        /// The vehicle defaults to null, for results that have no vehicle to return.
        /// </summary>
        public UpdateVehicleStateResponse(ResultCodeEnum code, string message, ExtendedVehicle vehicle = null) : base(code, message)
        {
            Vehicle = vehicle;
        }
    }
}
