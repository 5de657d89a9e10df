/*
 * Same shape as the mission export formats response, but its Formats list holds
 * PartnerExportFormat entries. The list stays null when none is passed, and Json.NET builds
 * instances through the parameterless constructor.
 */
using Bratera.Service;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class GetPartnerExportMissionFormatsResponse : BaseResponse
    {
        [JsonConstructor]
        public GetPartnerExportMissionFormatsResponse() { }

        public GetPartnerExportMissionFormatsResponse(ResultCodeEnum code, string message, List<NoteDeFraisPortable.Model.PartnerExportFormat> formats = null) : base(code, message)
        {
            Formats = formats;
        }

        [DataMember]
        public List<NoteDeFraisPortable.Model.PartnerExportFormat> Formats { get; set; }
    }
}
