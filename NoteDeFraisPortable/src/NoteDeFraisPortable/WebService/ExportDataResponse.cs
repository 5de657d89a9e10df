/*
 * Export result that adds a GenericExportDetails payload to ExportMissionResponse, and its
 * constructor forwards the code, message, file data and paths to the base. Its ExportDetails
 * property hides the inherited one of type ExportDetails, so code holding an ExportMissionResponse
 * reference reads the base member instead.
 */
using Bratera.Service;
using NoteDeFraisPortable.Model;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ExportDataResponse : ExportMissionResponse
    {
        [DataMember]
        public GenericExportDetails ExportDetails { get; set; }

        [JsonConstructor]
        public ExportDataResponse() { }

        public ExportDataResponse(ResultCodeEnum code, string message, string resultFileUrl = null, string resultFileExtension = null, string details = null, string resultFileName = null, string resultFullPath = null, GenericExportDetails exportDetails = null) : base(code, message, resultFileUrl, resultFileExtension, details, resultFileName, resultFullPath)
        {
            ExportDetails = exportDetails;
        }
    }
}
