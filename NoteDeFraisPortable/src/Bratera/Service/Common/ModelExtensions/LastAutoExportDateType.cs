using System.Runtime.Serialization;
namespace Bratera.Service.Common.ModelExtensions
{
	/// <summary>
	/// Last auto export date type
	/// </summary>
	public enum LastAutoExportDateType
	{
        /// <summary>
        /// no date
        /// </summary>
        [EnumMember] None = default,

        /// <summary>
        /// Company type
        /// </summary>
        [EnumMember] Company = 1,


        /// <summary>
        /// Export format type
        /// </summary>
        [EnumMember] ExportFormat = 2
    }
}
