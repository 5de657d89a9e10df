/*
 * Response carrying the export formats available for missions, with result code and message.
 * Formats stays null unless the constructor receives a list, and Json.NET uses the empty
 * constructor.
 */
using System.Runtime.Serialization;
using NoteDeFraisPortable.Model;
using Bratera.Service;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class GetExportMissionFormatsResponse : BaseResponse
    {
        [JsonConstructor]
        public GetExportMissionFormatsResponse() { }

        public GetExportMissionFormatsResponse(ResultCodeEnum code, string message, List<ExportFormat> formats = null) : base(code, message)
        {
            Formats = formats;
        }

        [DataMember]
        public List<ExportFormat> Formats { get; set; }
    }
}
