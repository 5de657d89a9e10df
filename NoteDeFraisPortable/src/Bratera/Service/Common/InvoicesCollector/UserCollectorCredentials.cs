using System.Runtime.Serialization;

namespace Bratera.Service.Common.InvoicesCollector
{
    /// <summary>
    /// Credentials a user gives a collector provider.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class UserCollectorCredentials
    {
    }
}
