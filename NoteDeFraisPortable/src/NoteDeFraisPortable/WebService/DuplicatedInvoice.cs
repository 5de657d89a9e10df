/*
 * Pairs an invoice id with the id of its source for duplicate reporting, and exposes that invoice
 * id through IWithInvoiceId.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using NoteDeFraisPortable.Model;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class DuplicatedInvoice : IWithInvoiceId
    {
        public DuplicatedInvoice(){}

        /// <summary>
        /// Both ids are stored unchanged; Guid.Empty is not rejected.
        /// </summary>
        public DuplicatedInvoice(Guid invoice_Id, Guid invoiceSource_Id)
        {
            Invoice_Id = invoice_Id;
            InvoiceSource_Id = invoiceSource_Id;
        }

        [DataMember]
        public Guid Invoice_Id { get; set; }

        [DataMember]
        public Guid InvoiceSource_Id { get; set; }
    }
}
