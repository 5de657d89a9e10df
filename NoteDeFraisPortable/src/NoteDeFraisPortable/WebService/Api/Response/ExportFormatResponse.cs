/*
 * Describes one export format as the public API returns it. Flags say whether the format applies
 * to reports, to expenses, or runs as an auto export. Every property is settable and nothing is
 * computed, so the object only carries values filled in elsewhere.
 */
using Newtonsoft.Json;
using NoteDeFraisPortable.WebService.Api.Interfaces;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService.Api.Response
{
    public class ExportFormatResponse : IExportFormatPublicApi
    {
        [DataMember]
        [Description("Unique identifier of the export format.")]
        public Guid Id { get; set; }

        [DataMember]
        [Description("The name of export format.")]
        public string Name { get; set; }

        [DataMember]
        [Description("The extension of the export format.")]
        public string Extension { get; set; }

        [DataMember]
        [Description("Unique code path of the export format.")]
        public string CodePath { get; set; }

        [DataMember]
        [Description("Specifies if the export format is available for reports.")]
        public bool MissionExport { get; set; }

        [DataMember]
        [Description("Specifies if the export format is available for expenses.")]
        public bool InvoicesExport { get; set; }

        /// <summary>
        /// Nullable, so this flag can stay unset instead of being forced to false.
        /// </summary>
        [DataMember]
        [Description("Specifies if it's an auto export format.")]
        public bool? AutoExport { get; set; }

        /// <summary>
        /// Null when no auto export has happened. A set value is written through
        /// IsoDateTimeConverterFixedFormat instead of Json.NET's default date handling.
        /// </summary>
        [DataMember]
        [JsonProperty]
        [JsonConverter(typeof(IsoDateTimeConverterFixedFormat))]
        [Description("Date of the last auto export if it happened and if the export format is auto export format. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z")]
        public DateTime? LastAutoExportDate { get; set; }
    }
}
