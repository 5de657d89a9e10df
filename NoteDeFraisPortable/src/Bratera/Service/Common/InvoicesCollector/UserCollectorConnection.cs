using System.Runtime.Serialization;

namespace Bratera.Service.Common.InvoicesCollector
{
    /// <summary>
    /// A user's connection to a collector provider, as the service returns it.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class UserCollectorConnection
    {
    }
}
