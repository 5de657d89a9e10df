using System.Runtime.Serialization;

namespace Bratera.Service.Common.Model.Integrations.Exports
{
    /// <summary>
    /// Kind of a column of an invoice export; Custom is a column defined by the export format.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum ExportInvoiceColumnType
    {
        [EnumMember]
        Custom
    }
}
