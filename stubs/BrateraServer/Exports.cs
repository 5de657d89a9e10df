// Stand-in for the product's back-end server: exporting an expense report. The server offers one format of its
// own, a CSV file of the report's expenses built from what it holds, kept among its files and handed back at the
// address the answer gives (exportFile/export.csv?fileId=...). The product's rendered formats (PDF with receipts
// ...) are not rebuilt.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Bratera.Service;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.WebService;

namespace BrateraServer
{
    public sealed partial class Server
    {
        private static readonly Guid CsvExportFormatId = Guid.Parse("c5a0e1f2-3b4d-4e6f-8a7b-9c0d1e2f3a4b");

        [Endpoint("exportMissionFormats")]
        private object GetExportMissionFormats(Call call)
        {
            var user = call.User;
            if (user == null)
                return Fail<GetExportMissionFormatsResponse>(ResultCodeEnum.InvalidToken, "Session expired");
            var csv = new ExportFormat
            {
                Id = CsvExportFormatId,
                Company_Id = user.CompanyId,
                Name = "CSV",
                Description = "The report's expenses, one a line",
                Extension = "csv",
                CodePath = "csv",
                SkipImages = true,
                MissionExport = true,
                InvoicesExport = true,
                IsActive = true
            };
            return new GetExportMissionFormatsResponse(ResultCodeEnum.Success, null, new List<ExportFormat> { csv });
        }

        [Endpoint("exportMission")]
        private object ExportMission(Call call)
        {
            var user = call.User;
            if (user == null)
                return Fail<ExportMissionResponse>(ResultCodeEnum.InvalidToken, "Session expired");
            var mission = Guid.TryParse(call["missionId"], out var missionId) ? Store.FindLive("Mission", missionId, user.CompanyId) : null;
            if (mission == null || (mission.UserId != user.Id && !user.IsManager))
                return Fail<ExportMissionResponse>(ResultCodeEnum.NotFound, "Unknown expense report");
            if (!Guid.TryParse(call["formatId"], out var formatId) || formatId != CsvExportFormatId)
            {
                Log.WriteLine($"server: export format {call["formatId"]} is rendered by the product's server only");
                return Fail<ExportMissionResponse>(ResultCodeEnum.NoDataToDisplay, "This export format is not available");
            }

            var csv = new StringBuilder("Date;Name;Category;Amount;Currency;To reimburse;Description\r\n");
            foreach (var invoice in Store.InvoicesOfMission(user.CompanyId, missionId).Select(i => i.Inner())
                         .OrderBy(i => i["DateInvoice"]?.ToObject<DateTime?>() ?? DateTime.MinValue))
            {
                var categoryId = invoice.GuidOf("Category_Id");
                var category = categoryId == null ? null : (string)Store.FindLive("Category", categoryId.Value, user.CompanyId)?.Inner()["Name"];
                csv.Append(string.Join(";", new[]
                {
                    invoice["DateInvoice"]?.ToObject<DateTime?>()?.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                    (string)invoice["Name"],
                    category,
                    invoice.DecimalOf("Value").ToString(CultureInfo.InvariantCulture),
                    (string)invoice["Currency"],
                    invoice.ToReimburse().ToString(CultureInfo.InvariantCulture),
                    (string)invoice["Description"]
                }.Select(CsvField))).Append("\r\n");
            }

            var name = string.Concat(((string)mission.Inner()["Name"] ?? "report").Select(c => char.IsLetterOrDigit(c) ? c : '_')) + ".csv";
            var fileId = "export-" + Guid.NewGuid().ToString("N");
            Store.SaveFile(fileId, Encoding.UTF8.GetBytes(csv.ToString()));
            var url = $"{BaseAddress}NoteFraisService.svc/exportFile/export.csv?fileId={fileId}";
            return new ExportMissionResponse(ResultCodeEnum.Success, null, url, "csv", resultFileName: name);
        }

        /// <summary>
        /// The exported file at the address the export answered. Its last segment is the file name the app saves it
        /// under; the file is found by the query's id.
        /// </summary>
        [Endpoint("exportFile/export.csv")]
        private object ExportFile(Call call)
        {
            var fileId = call["fileId"];
            var content = fileId != null && fileId.StartsWith("export-", StringComparison.Ordinal) ? Store.ReadFile(fileId) : null;
            return content == null ? Answer.NotFound() : Answer.Bytes(content, "text/csv");
        }

        private static string CsvField(string value) =>
            value == null ? string.Empty : value.IndexOfAny(new[] { ';', '"', '\r', '\n' }) >= 0 ? "\"" + value.Replace("\"", "\"\"") + "\"" : value;
    }
}
