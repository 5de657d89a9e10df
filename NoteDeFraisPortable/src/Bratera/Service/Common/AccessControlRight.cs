using System.Runtime.Serialization;

// ReSharper disable once CheckNamespace
namespace Bratera.Service.Common
{
    /// <summary>
    /// Rights are ordered from least to most access; keep the numeric values.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum AccessControlRight   
    {
        /// <summary>
        /// Denied
        /// </summary>
        [EnumMember]
        Forbidden = 0,

        /// <summary>
        /// Admin can only read
        /// </summary>
        [EnumMember]
        ReadOnly = 1,

        /// <summary>
        /// Admin can  read/write
        /// </summary>
        [EnumMember]
        ReadWrite = 2,
        None = Forbidden,
        NotAccessible = Forbidden,
    }
}
