/*
 * Declares the get/set shape of an export format in the public API: its name, extension, code
 * path, which exports it covers and its auto-export state.
 */
using System;

namespace NoteDeFraisPortable.WebService.Api.Interfaces
{
    public interface IExportFormatPublicApi
    {
        Guid Id { get; set; }
        string Name { get; set; }
        string Extension { get; set; }
        string CodePath { get; set; }

        bool MissionExport { get; set; }
        bool InvoicesExport { get; set; }

        DateTime? LastAutoExportDate { get; set; }

        bool? AutoExport { get; set; }

    }
}
