/*
 * Export result for invoices that reuses every ExportMissionResponse field. Its main constructor
 * forwards to the base and then stores the ExportDetails argument. The copy constructor carries
 * over only the result code, user message, file URL and extension, and leaves the file name, full
 * path and export details unset.
 */
using NoteDeFraisPortable.Model;
using Bratera.Service;
using Newtonsoft.Json;

namespace NoteDeFraisPortable.WebService
{
    public class ExportInvoicesResponse : ExportMissionResponse
    {
        [JsonConstructor]
        public ExportInvoicesResponse()
        {
        }

        public ExportInvoicesResponse(ExportMissionResponse exportMissionResponse)
            : this(exportMissionResponse.ResultCode, exportMissionResponse.UserMessage, exportMissionResponse.ResultFileUrl, exportMissionResponse.ResultFileExtension)
        {
        }

        public ExportInvoicesResponse(ResultCodeEnum code, string message, string resultFileUrl = null, string resultFileExtension = null, ExportDetails exportDetails = null, string details = null, string resultFileName = null, string resultFullPath = null) : base(code, message, resultFileUrl, resultFileExtension, details, resultFileName, resultFullPath)
        {
            ExportDetails = exportDetails;
        }
    }
}
