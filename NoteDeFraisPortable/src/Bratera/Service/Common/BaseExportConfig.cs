/*
 * Carries the settings for one export as a serializable data contract: output extension,
 * separator, headers, encoding, grouping, filtering and ordering modes, file naming, culture, and
 * several lists of strings for custom grouping, ordering, pre-processing and extra lines. Every
 * value comes in through one constructor whose parameters are all optional, and every property
 * stays publicly settable afterwards. The constructor replaces null grouping, filtering, ordering,
 * encoding and file grouping choices with fixed defaults, while other reference values are kept as
 * given, null included.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Bratera.Service.Common.Integrations;
using NoteDeFraisPortable.Model;

namespace Bratera.Service.Common
{
	/// <summary>
	/// DataContractSerializer builds instances without running the constructor, so its defaults do
	/// not apply to them: a member absent from the payload stays null, false or empty, for example
	/// Separator null rather than ";" and TypeToGroupBy null rather than NothingAndSaveAmountInDb.
	/// </summary>
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class BaseExportConfig
	{
		/// <summary>
		/// Callers name only what differs; new BaseExportConfig(separator: ",") gives extension csv
		/// with headers, a comma separator, UTF16 encoding, no filter or order and
		/// FilesGroupingType.All. The last parameter is spelled
		/// csutomGroupedByKeysFromLineTypeFunction and feeds
		/// CustomGroupedByKeysFromLineTypeFunction, so callers using named arguments must use that
		/// spelling.
		/// </summary>
		public BaseExportConfig(
			//----------------------------------------------//
			//-------- config properties for Export --------//
			//----------------------------------------------//
			ListExportCachesToGet listExportCachesToGet = null,
			Dictionary<CsvLineToPrintType, string> dcCodes = null,
			TypeToGroupBy? typeToGroupBy = null,
			TypeToFilterBy? typeToFilterBy = null,
			TypeToOrderBy? typeToOrderBy = null,
			EncodingType? encodingType = null,
			FilesGroupingType? filesGroupingType = null,
			string exportExtension = "csv",
			string customFileName = null,
			string fileNameDateTimeFormat = null,
			string separator = ";",
			string fileGroupingPrefix = null,
			string cultureName = null,
			bool doPrintHeaders = true,
			bool removeDiacritics = false,
			bool allowSemicolonAsSuffixOrPrefix = false,
			bool calculateVatFreeAmountIndependently = false,
			bool showFiltersInExcel = true,
			List<string> dataToFillToStringStr = null,
			string settingNameForFileGrouping = null,
			string customFilterFunction = null,
			string extraDataKey = null,
			List<string> customGroupByFunction = null,
			List<string> customGroupByKeysFunction = null,
			List<string> hasVatForExportStr = null,
			List<string> preProcessStr = null,
			List<string> customOrderByFunctionStr = null,
			List<string> processExtraLinesStr = null,
			List<string> csutomGroupedByKeysFromLineTypeFunction = null
			
			)
		{
			SettingNameForFileGrouping = settingNameForFileGrouping;
			DataToFillToStringStr = dataToFillToStringStr;
			PreProcessStr = preProcessStr;
			HasVatForExportStr = hasVatForExportStr;
			CustomGroupByFunction = customGroupByFunction;
			ListExportCachesToGet = listExportCachesToGet;
			ExportExtension = exportExtension;
			DoPrintHeaders = doPrintHeaders;
			// A null filter, group or order mode falls back to None, NothingAndSaveAmountInDb and
			// None, so right after construction none of these nullable properties is null.
			TypeToFilterBy = typeToFilterBy ?? NoteDeFraisPortable.Model.TypeToFilterBy.None;
			TypeToGroupBy = typeToGroupBy ?? NoteDeFraisPortable.Model.TypeToGroupBy.NothingAndSaveAmountInDb;
			TypeToOrderBy = typeToOrderBy ?? NoteDeFraisPortable.Model.TypeToOrderBy.None;
			Separator = separator;
			DcCodes = dcCodes;
			CustomFileName = customFileName;
			FileNameDateTimeFormat = fileNameDateTimeFormat;
			// Null encoding becomes UTF16 and null file grouping becomes All; an explicit value is
			// kept.
			EncodingType = encodingType ?? NoteDeFraisPortable.Model.EncodingType.UTF16;
			FilesGroupingType = filesGroupingType ?? NoteDeFraisPortable.Model.FilesGroupingType.All;
			FileGroupingPrefix = fileGroupingPrefix;
			CultureName = cultureName;
			RemoveDiacritics = removeDiacritics;
			ShowFiltersInExcel = showFiltersInExcel;
			AllowSemicolonAsSuffixOrPrefix = allowSemicolonAsSuffixOrPrefix;
			CalculateVatFreeAmountIndependently = calculateVatFreeAmountIndependently;
			CustomFilterFunction = customFilterFunction;
			ExtraDataKey = extraDataKey;
			CustomGroupByKeysFunction = customGroupByKeysFunction;
			CustomOrderByFunctionStr = customOrderByFunctionStr;
			ProcessExtraLinesStr = processExtraLinesStr;
			CustomGroupedByKeysFromLineTypeFunction = csutomGroupedByKeysFromLineTypeFunction;
		}

        [DataMember]
        public ListExportCachesToGet ListExportCachesToGet { get; set; }

        [DataMember]
        public string ExportExtension { get; set; }
       
        [DataMember]
        public bool DoPrintHeaders { get; set; }

        [DataMember]
        public Dictionary<CsvLineToPrintType, string> DcCodes { get; set; }
  
        [DataMember]
        public TypeToGroupBy? TypeToGroupBy { get; set; }
  
        [DataMember]
        public TypeToFilterBy? TypeToFilterBy { get; set; }
    
        [DataMember]
        public TypeToOrderBy? TypeToOrderBy { get; set; }

        /// <summary>
        /// With EmitDefaultValue false, a null value is left out of the serialized output rather
        /// than written as an empty element; the same holds for every member marked this way.
        /// </summary>
        [DataMember (IsRequired = false, EmitDefaultValue =false)]
        public FilesGroupingType? FilesGroupingType { get; set; }

		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public string FileGroupingPrefix { get; set; }

		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public EncodingType? EncodingType { get; set; }
       
        [DataMember]
        public string Separator { get; set; }

		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public string CustomFileName { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string SettingNameForFileGrouping { get; set; }
		
		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public string FileNameDateTimeFormat { get; set; }

	    [DataMember(IsRequired = false, EmitDefaultValue=false)]
	    public string CultureName { get; set; }

	    /// <summary>
	    /// For these bools the default is false, so false is omitted on write and read back as
	    /// false; only true is written.
	    /// </summary>
	    [DataMember(IsRequired = false, EmitDefaultValue = false)]
	    public bool RemoveDiacritics { get; set; }

	    [DataMember(IsRequired = false, EmitDefaultValue = false)]
	    public bool AllowSemicolonAsSuffixOrPrefix { get; set; }

	    [DataMember(IsRequired = false, EmitDefaultValue = false)]
	    public bool CalculateVatFreeAmountIndependently { get; set; }

        /// <summary>
        /// Unlike the other optional bools, false is still written here because EmitDefaultValue
        /// stays true; a payload lacking this member deserializes to false, not to the constructor
        /// default true.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool ShowFiltersInExcel { get; set; }

	    [DataMember(IsRequired = false, EmitDefaultValue = false)]
	    public List<string> DataToFillToStringStr { get; set; }

	    [DataMember(IsRequired = false, EmitDefaultValue = false)]
	    public List<string> HasVatForExportStr { get; set; }

		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public List<string> CustomGroupByFunction { get; set; }

		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public string CustomFilterFunction { get; set; }
				
		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public string ExtraDataKey { get; set; }

		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public List<string> CustomGroupByKeysFunction { get; set; }

		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public List<string> PreProcessStr { get; set; }

		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public List<string> CustomOrderByFunctionStr { get; set; }

		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public List<string> ProcessExtraLinesStr { get; set; }
		
		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public List<string> CustomGroupedByKeysFromLineTypeFunction{ get; set; }

	}
}
