using System.Runtime.Serialization;

namespace Bratera.Service.Common.InvoicesCollector
{
    /// <summary>
    /// One field a collector provider asks for, read from CollectorProvider.FieldsStr.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class CollectorField
    {
    }
}
