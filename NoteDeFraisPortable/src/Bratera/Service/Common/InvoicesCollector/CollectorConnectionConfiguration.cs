using System.Runtime.Serialization;

namespace Bratera.Service.Common.InvoicesCollector
{
    /// <summary>
    /// Collect settings of a user's collector connection.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class CollectorConnectionConfiguration
    {
    }
}
