/*
 * Base result for mission exports. It holds the BaseResponse code, message and details, plus the
 * location of the generated file by URL, name, extension and full path. The invoice and data
 * export responses build on it through its constructor.
 */
using NoteDeFraisPortable.Model;
using Bratera.Service;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ExportMissionResponse : BaseResponse
    {
        [JsonConstructor]
        public ExportMissionResponse() { }

        public ExportMissionResponse(ResultCodeEnum code, string message, string resultFileUrl = null, string resultFileExtension = null, string details = null, string resultFileName = null, string resultFullPath = null) : base(code, message, details)
        {
            ResultFileUrl = resultFileUrl;
            ResultFileExtension = resultFileExtension;
            ResultFileName = resultFileName;
            ResultFullPath = resultFullPath;
        }

        [DataMember]
        public string ResultFileUrl { get; set; }

        [DataMember]
        public string ResultFileExtension { get; set; }

        [DataMember]
        public string ResultFileName { get; set; }

        [DataMember]
        public string ResultFullPath { get; set; }

        /// <summary>
        /// Optional in the data contract, and the constructor never sets it. Callers or derived
        /// types assign it after construction.
        /// </summary>
        [DataMember(IsRequired = false)]
        public ExportDetails ExportDetails { get; set; }
    }
}
