/*
 * Response listing ExtendedVehicle entries with result code and message. It has no parameterless
 * constructor, and the list is null when the constructor is not given one.
 */
using Bratera.Service;
using NoteDeFraisPortable.Model;
using System.Collections.Generic;
using System.Runtime.Serialization;


namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ListVehiclesResponse : BaseResponse
    {
        [DataMember]
        public List<ExtendedVehicle> ListVehicles { get; set; }

        public ListVehiclesResponse(ResultCodeEnum code, string message, List<ExtendedVehicle> listVehicles = null) : base(code, message)
        {
            ListVehicles = listVehicles;
        }
    }
}
