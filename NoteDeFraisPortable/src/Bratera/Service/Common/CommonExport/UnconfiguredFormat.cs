/*
 * Holds the details of an export format that could not be used: the format, an error message,
 * where the error was found and the value that caused it. The parameterless constructor sets the
 * default format and empty strings rather than nulls, so the three texts can be read without null
 * checks.
 */
using NoteDeFraisPortable.Model;

namespace Bratera.Service.Common.CommonExport
{
    public class UnconfiguredFormat
    {
        public ExportFormat ExportFormat { get; set; }

        public string ErrorMessage { get; set; }

        public string ErrorLocation { get; set; }

        public string ErrorValue { get; set; }

        public UnconfiguredFormat(ExportFormat exportFormat, string errorMessage, string errorLocation, string errorValue)
        {
            ExportFormat = exportFormat;
            ErrorMessage = errorMessage;
            ErrorLocation = errorLocation;
            ErrorValue = errorValue;
        }

        public UnconfiguredFormat()
        {
            ExportFormat = default;
            ErrorMessage = string.Empty;
            ErrorLocation = string.Empty;
            ErrorValue = string.Empty;
        }
    }
}
