/*
 * Identifies an invoice to dissociate, together with the source it comes from.
 */
using System;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Model;

namespace NoteDeFraisPortable.WebService
{
    [DataContract (Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class DissociationOperationInput
    {
        /// <summary>
        /// This is the only constructor, so callers must supply both the invoice and its source.
        /// </summary>
        public DissociationOperationInput(Guid invoiceId, InvoiceSource source)
        {
            InvoiceId = invoiceId;
            Source = source;
        }

        [DataMember]
        public Guid InvoiceId { get; set; }

        [DataMember]
        public InvoiceSource Source { get; set; }
    }
}
