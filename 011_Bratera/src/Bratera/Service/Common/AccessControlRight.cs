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
        Forbidden = 0,

        /// <summary>
        /// Admin can only read
        /// </summary>
        ReadOnly = 1,

        /// <summary>
        /// Admin can  read/write
        /// </summary>
        ReadWrite = 2,
        None = Forbidden,
        NotAccessible = Forbidden,
    }
}
