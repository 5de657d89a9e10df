using NoteDeFraisPortable.Model;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Bratera.Service.Common.Import
{
    /// <summary>
    /// Either ColumnNum or FieldCharDefinition locates the value; both are optional, so a config
    /// may hold neither.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ImportColumnConfig
    {
        //List of fields configuration you want to import that are on a same line (Field1;Field2;etc. or Field1 Field2 Field3 etc.)

        //Name of the field in the db
        [DataMember]
        public string ColumnName { get; set; }

        //Format of the date
        [DataMember]
        public string ColumnDateFormat { get; set; }

        //Column number of the cell in order to retrieve the info
        [DataMember]
        public int? ColumnNum { get; set; }

        //Indicate that the fields is not on a column, but the info is between certain chars in the column (ex : BHUYU-424 on a column, but concatenated with the external id -> num/1/2 )
        [DataMember]
        public FieldCharDefinition FieldCharDefinition { get; set; }

        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public string ConcatColumnValueExternalId { get; set; }

        /// <summary>
        /// All arguments are optional, so a column can be defined by name alone.
        /// </summary>
        public ImportColumnConfig(int? columnNum = null, string columnName = null, string columnDateFormat = null, FieldCharDefinition fieldCharDefinition = null, string concatColumnValueExternalId = null)
        {
            ColumnName = columnName;
            ColumnNum = columnNum;
            ColumnDateFormat = columnDateFormat;
            FieldCharDefinition = fieldCharDefinition;
            ConcatColumnValueExternalId = concatColumnValueExternalId;
        }
    }


    /// <summary>
    /// Describes how to parse one import file: separator, lines to skip, and which column feeds
    /// each field.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ImportConfig
    {
        //Separator used in the import file
        [DataMember]
        public string Separator { get; set; }

        [DataMember]
        public RangesToIgnoreForImportCard RangesToIgnore { get; set; }

        /// <summary>
        /// Keyed by field type, so each field maps to at most one column config.
        /// </summary>
        [DataMember]
        public Dictionary<ImportFieldType, ImportColumnConfig> ColumnsConfig { get; set; }

        //The encoding of the file, UTF16 or UTF8
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public EncodingType? FileEncoding { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public ImportFieldType? UserIdFieldType { get; set; }

        [DataMember]
        public string FileCultureInfo { get; set; }


        public ImportConfig() { }

        /// <summary>
        /// Only the separator and column map are required; the other settings stay null unless
        /// given.
        /// </summary>
        public ImportConfig(string separator, Dictionary<ImportFieldType, ImportColumnConfig> columnsConfig, RangesToIgnoreForImportCard rangesToIgnore = null
             , ImportFieldType? userIdFieldType = null, EncodingType? fileEncoding = null, string fileCultureInfo = null)
        {
            Separator = separator;
            RangesToIgnore = rangesToIgnore;
            ColumnsConfig = columnsConfig;
            UserIdFieldType = userIdFieldType;
            FileEncoding = fileEncoding;
            FileCultureInfo = fileCultureInfo;
        }
    }
}
