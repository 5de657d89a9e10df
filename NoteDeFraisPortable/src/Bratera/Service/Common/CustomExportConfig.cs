/*
 * Holds one custom export definition: column labels, line layout and an optional sheet index. All
 * remaining settings are passed through to the base export config.
 */
using NoteDeFraisPortable.Model;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Bratera.Service.Common.CommonExport;

namespace Bratera.Service.Common
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class CustomExportConfig : BaseExportConfig
    {
        /// <summary>
        /// Passes the same values as the full constructor's optional defaults: csv extension,
        /// semicolon separator, headers and Excel filters on, the other three flags off, and
        /// everything else null. LabelWithColumnValues, LinesToPrint and SheetIndex stay null.
        /// </summary>
        public CustomExportConfig()
            : base(null, null, null, null, null, null, null, "csv", null, null, ";", null, null, true, false,
                false, false, true, null, null, null, null, null, null, null, null, null, null, null)
        {
        }

        /// <summary>
        /// Arguments reach the base by position, and many neighbouring parameters share a type. Any
        /// change to the base parameter order must be mirrored here and in the parameterless call,
        /// or values silently land in the wrong slots.
        /// </summary>
        public CustomExportConfig(List<LabelWithColumnValues> labelWithColumnValues, ListExportCachesToGet listExportCachesToGet = null,
            List<CustomCsvLineToPrint> linesToPrint = null, Dictionary<CsvLineToPrintType, string> dcCodes = null,
            TypeToGroupBy? typeToGroupBy = null, TypeToFilterBy? typeToFilterBy = null, TypeToOrderBy? typeToOrderBy = null, EncodingType? encodingType = null, FilesGroupingType? filesGroupingType = null,
            string exportExtension = "csv", string customFileName = null, string fileNameDateTimeFormat = null, string separator = ";", string fileGroupingPrefix = null,  string cultureName = null, bool doPrintHeaders = true, bool removeDiacritics = false, bool allowSemicolonAsSuffixOrPrefix = false, bool calculateVatFreeAmountIndependently = false, bool showFiltersInExcel = true,
            List<string> dataToFillToStringStr = null, int? sheetIndex = null, string settingNameForFileGrouping = null, string customFilterFunction = null,
            string extraDataKey = null, List<string> customGroupByFunction = null, List<string> customGroupByKeysFunction = null, List<string> hasVatForExportStr = null,
            List<string> preProcessStr = null, List<string> customOrderByFunctionStr = null, List<string> processExtraLinesStr = null, List<string> customGroupedByKeysFromLineTypeFunction = null)
            : base(listExportCachesToGet, dcCodes, typeToGroupBy, typeToFilterBy, typeToOrderBy, encodingType, filesGroupingType, exportExtension, customFileName, fileNameDateTimeFormat, separator, fileGroupingPrefix, cultureName,
                doPrintHeaders, removeDiacritics, allowSemicolonAsSuffixOrPrefix, calculateVatFreeAmountIndependently, showFiltersInExcel, dataToFillToStringStr, settingNameForFileGrouping, customFilterFunction, extraDataKey, customGroupByFunction,
                customGroupByKeysFunction, hasVatForExportStr, preProcessStr, customOrderByFunctionStr, processExtraLinesStr, customGroupedByKeysFromLineTypeFunction)
        {
            // The values labelWithColumnValues, linesToPrint and sheetIndex are not forwarded to
            // the base. They are kept only on this class.
            LabelWithColumnValues = labelWithColumnValues;
            LinesToPrint = linesToPrint;
            SheetIndex = sheetIndex;
        }

        [DataMember]
        public List<LabelWithColumnValues> LabelWithColumnValues { get; set; }

        [DataMember]
        public List<CustomCsvLineToPrint> LinesToPrint { get; set; }

        [DataMember]
        public int? SheetIndex { get; set; }
    }
}
