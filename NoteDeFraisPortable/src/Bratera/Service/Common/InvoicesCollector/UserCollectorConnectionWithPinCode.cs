using System.Runtime.Serialization;

namespace Bratera.Service.Common.InvoicesCollector
{
    /// <summary>
    /// A collector connection sent with the pin code that validates it.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class UserCollectorConnectionWithPinCode
    {
    }
}
