using System.Runtime.Serialization;

namespace Bratera.Service.Common.ModelExtensions
{
    public enum ExportType
    {
        /// <summary>
        /// Enum will be removed after refactoring export API from v2.0 to v3.0
        /// </summary>
        [EnumMember]
        PastPeriod,
        /// <summary>
        /// PastPeriod is 0, so it is what a field holds when no value has been set.
        /// </summary>
        [EnumMember]
        Past15Days,
        [EnumMember]
        Past30Days,
    }
}
