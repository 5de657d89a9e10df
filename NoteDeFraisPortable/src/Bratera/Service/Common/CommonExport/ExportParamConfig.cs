/*
 * Holds the list of parameters for one export format and an optional customization type, and finds
 * a parameter by name.
 */
using System.Collections.Generic;
using System.Linq;

namespace Bratera.Service.Common.CommonExport
{
    public class ExportParamConfig
    {
        public List<ExportFormatParam> ExportFormatParams { get; set; }
        public CustomExportType? Customize { get; set; }

        public ExportParamConfig(List<ExportFormatParam> exportFormatParams, CustomExportType? customize = CustomExportType.Default)
        {
            ExportFormatParams = exportFormatParams;
            Customize = customize;
        }

        public ExportParamConfig()
        {
            ExportFormatParams = null;
            Customize = null;
        }

        /// <summary>
        /// Returns null for a blank name or a missing list, and otherwise the first match. Only the
        /// stored name is trimmed, so a stored " Date " matches "date" but not " date".
        /// </summary>
        public ExportFormatParam FindParam(string searchedForParamName) => string.IsNullOrWhiteSpace(searchedForParamName)
            ? null
            : (ExportFormatParams)?.FirstOrDefault(p => searchedForParamName.Equals(p.ParamName.Trim(), System.StringComparison.OrdinalIgnoreCase));
    }
}
