/*
 * Response returning a list of map data entries from the common service library, with result code
 * and message. The list defaults to null, and a public empty constructor also exists.
 */
using Bratera.Service;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class GoogleMapsDataResponse : BaseResponse
    {
        public GoogleMapsDataResponse(ResultCodeEnum code, string message, List<Bratera.Service.Common.GoogleMapsData> listGoogleMapsData = null) : base(code, message)
        {
            GoogleMapsData = listGoogleMapsData;
        }

        public GoogleMapsDataResponse()
        {
        }

        [DataMember]
        public List<Bratera.Service.Common.GoogleMapsData> GoogleMapsData { get; set; }
    }
}
