/*
 * Describes one named export parameter with a default value, a description, a format that defaults
 * to a non-nullable string, and an optional date-time pattern.
 */
namespace Bratera.Service.Common.CommonExport
{
    public class ExportFormatParam
    {
        public string ParamName { get; set; }
        public string ParamDefaultValue { get; set; }
        public string ParamDescription { get; set; }
        public ParamFormat ParamFormat { get; set; }
        public string ParamDateTimeFormat { get; set; }


        /// <summary>
        /// The last two arguments are optional, so a plain text parameter needs only its name,
        /// default value and description.
        /// </summary>
        public ExportFormatParam(string paramName,
            string paramDefaultValue,
            string paramDescription,
            ParamFormat paramFormat = ParamFormat.NotNullableString,
            string paramDateTimeFormat = null)
        {
            ParamName = paramName;
            ParamDefaultValue = paramDefaultValue;
            ParamDescription = paramDescription;
            ParamFormat = paramFormat;
            ParamDateTimeFormat = paramDateTimeFormat;
        }
    }
}
