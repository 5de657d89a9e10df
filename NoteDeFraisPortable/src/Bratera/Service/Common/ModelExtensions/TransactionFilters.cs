using System.Runtime.Serialization;

namespace Bratera.Service.Common.ModelExtensions
{
    /// <summary>
    /// Filters used to retrieve card transactions
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class TransactionFilters
    {
    }
}
