using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Bratera.Service.Common.ModelExtensions
{
    /// <summary>
    /// Bratera.Service.Common.ModelExtensions.ImportOperationType
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum ImportOperationType
    {
        /// <summary>
        /// Default operation type
        /// </summary>
        [EnumMember]
        Default = 1,
        
        /// <summary>
        /// FullSync
        /// </summary>
        [EnumMember]
        FullSync = 2,
    }
}
