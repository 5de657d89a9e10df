/*
 * Response wrapping one InvoicesToPrepare object with result code and message. The object is null
 * unless passed in, and Json.NET creates instances through the marked parameterless constructor.
 */
using Bratera.Service;
using NoteDeFraisPortable.Model;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class InvoicesToPrepareResponse : BaseResponse
    {
        [DataMember]
        public InvoicesToPrepare InvoicesToPrepare { get; set; }

        [JsonConstructor]
        public InvoicesToPrepareResponse() { }

        public InvoicesToPrepareResponse(ResultCodeEnum code, string message, InvoicesToPrepare invoices = null) : base(code, message)
        {
            InvoicesToPrepare = invoices;
        }
    }
}
