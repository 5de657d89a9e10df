/*
 * Describes one column or line of an invoice export layout: which value to render, at which line
 * level, and how to format its text through prefix, path, suffix, date and number formats,
 * padding, length limit, default value and post-processing. The public constructor requires the
 * line type and forwards everything else to the protected one, which copies each argument into its
 * property. The parameterless constructor leaves all members at language defaults, which differ
 * from the optional-parameter defaults.
 */
using System.Runtime.Serialization;
using System;
using System.Collections.Generic;
using Bratera.Service.Common.Model.Integrations.Exports;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Members marked EmitDefaultValue=false are dropped from output when they hold their type's
    /// default. DataContractSerializer runs no constructor on read, so a dropped member comes back
    /// as that same language default.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ExportInvoiceColumnOrLine
    {
        /// <summary>
        /// Here Padding is '\0' and AddPaddingIfEmpty is false, whereas the other constructors
        /// default them to ' ' and true. ColumnType and NumberFormat get their enums' zero values
        /// rather than Custom and Default.
        /// </summary>
        public ExportInvoiceColumnOrLine()
        {
        }

        /// <summary>
        /// After lineType, the parameters mirror the protected constructor's and are forwarded by
        /// position, so the two lists must stay in the same order. Example: new
        /// ExportInvoiceColumnOrLine(lineType, padLeft: 8, padding: '0') gives ColumnType Custom,
        /// PadLeft 8, Padding '0', AddPaddingIfEmpty true, and every other option null, zero or
        /// false.
        /// </summary>
        public ExportInvoiceColumnOrLine(CsvLineToPrintType lineType,
            ExportInvoiceColumnType columnType = ExportInvoiceColumnType.Custom,
            Decimal? rate = null,
            List<decimal?> ratesToInclude = null,
            string prefix = null,
            string path = null,
            string suffix = null,
            string dateTimeFormat = null,
            NumberFormat numberFormat = NumberFormat.Default,
            int padRight = 0,
            int maxColumnLength = 0,
            bool withThreePoints = false,
            int padLeft = 0,
            char padding = ' ',
            bool deleteEntireLineIfThisIsEmpty = false,
            bool keepIfZero = false,
            bool addPaddingIfEmpty = true,
            string defaultValue = null,
            bool removeDiacritics = false,
            bool excelValueAsString = false,
            string valueStr = null,
            List<string> customFunction = null,
            List<PostProcessingMethod> valuePostProcess = null
        ) :
            this
            (
            columnType,
            rate,
            ratesToInclude,
            prefix,
            path,
            suffix,
            dateTimeFormat,
            numberFormat,
            padRight,
            maxColumnLength,
            withThreePoints,
            padLeft,
            padding,
            deleteEntireLineIfThisIsEmpty,
            keepIfZero,
            addPaddingIfEmpty,
            defaultValue,
            removeDiacritics,
            excelValueAsString,
            valueStr,
            customFunction,
            valuePostProcess
            )
        {
            // Runs after the chained constructor body. The protected constructor never assigns
            // LineType, so a subclass calling it directly keeps LineType at its enum's zero value
            // unless it sets it.
            LineType = lineType;
        }

        protected ExportInvoiceColumnOrLine(
            ExportInvoiceColumnType columnType,
            Decimal? rate = null,
            List<decimal?> ratesToInclude = null,
            string prefix = null,
            string path = null,
            string suffix = null,
            string dateTimeFormat = null,
            NumberFormat numberFormat = NumberFormat.Default,
            int padRight = 0,
            int maxColumnLength = 0,
            bool withThreePoints = false,
            int padLeft = 0,
            char padding = ' ',
            bool deleteEntireLineIfThisIsEmpty = false,
            bool keepIfZero = false,
            bool addPaddingIfEmpty = true,
            string defaultValue = null,
            bool removeDiacritics = false,
            bool excelValueAsString = false,
            string valueStr = null,
            List<string> customFunction = null,
            List<PostProcessingMethod> valuePostProcess = null
            )
        {
            // No validation is done: negative pad widths, a zero MaxColumnLength and null strings
            // are all stored as given.
            ExcelValueAsString = excelValueAsString;
            RemoveDiacritics = removeDiacritics;
            DefaultValue = defaultValue;
            AddPaddingIfEmpty = addPaddingIfEmpty;
            KeepIfZero = keepIfZero;
            DeleteEntireLineIfThisIsEmpty = deleteEntireLineIfThisIsEmpty;
            NumberFormat = numberFormat;
            DateTimeFormat = dateTimeFormat;
            Suffix = suffix;
            Path = path;
            Prefix = prefix;
            RatesToInclude = ratesToInclude;
            ColumnType = columnType;
            Rate = rate;
            WithThreePoints = withThreePoints;
            Padding = padding;
            PadLeft = padLeft;
            PadRight = padRight;
            MaxColumnLength = maxColumnLength;

            // The lists are kept as the caller's own instances, not copies, so later edits the
            // caller makes to them show through these properties.
            ValueStr = valueStr;
            CustomFunction = customFunction;
            ValuePostProcess = valuePostProcess;
        }

        /// <summary>
        /// This property is to indicate the type of the value to be rendered - ie: the name - Mission Number - Mission Reimbursment State
        /// </summary>
        [DataMember]
        public ExportInvoiceColumnType ColumnType { get; set; }

        /// <summary>
        /// This property is to indicate the type of the line that this value is found in - Entire mission or one invoicelines
        /// </summary>
        [DataMember]
        public CsvLineToPrintType LineType { get; set; }

        /// <summary>
        /// This property is to indicate if the column Type is related to a specific rate - such as VatEstimatedLO1AmountRateLINE
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public decimal? Rate { get; set; }

        /// <summary>
        /// The element type is decimal?, so both the list and any entry in it may be null.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public List<decimal?> RatesToInclude { get; set; }

        #region properties to format the output cell
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string Prefix { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string Path { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string Suffix { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string DateTimeFormat { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public NumberFormat NumberFormat { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public int PadRight { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public int MaxColumnLength { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public bool WithThreePoints { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public int PadLeft { get; set; }

        /// <summary>
        /// The constructor default ' ' is not the char default '\0', so it is written whenever
        /// serialized; a read missing this member yields '\0'.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public char Padding { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public bool DeleteEntireLineIfThisIsEmpty { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public bool KeepIfZero { get; set; }

        /// <summary>
        /// Omitted from output only when false, so the constructor default of true is always
        /// written.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public bool AddPaddingIfEmpty { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string DefaultValue { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public bool RemoveDiacritics { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public bool ExcelValueAsString { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string ValueStr { get; set; }

        /// <summary>
        /// Method to be called after an API call, must be writtent in CsharpScript PARTIAL CLASS
        /// </summary>
        [DataMember(IsRequired =false, EmitDefaultValue =false)]
        public List<string> CustomFunction { get; set; }

        /// <summary>
        /// Method to be processed 
        /// </summary>
        [DataMember(IsRequired =false, EmitDefaultValue =false)]
        public List<PostProcessingMethod> ValuePostProcess { get; set; }

        #endregion
    }
}
