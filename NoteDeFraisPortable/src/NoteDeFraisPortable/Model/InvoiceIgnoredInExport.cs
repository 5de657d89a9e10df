/*
 * Records one invoice left out of an export: its id, its name, a reason text, and the in-memory
 * ExportableElement. IgnoreDataMember keeps that element out of serialization. The second
 * constructor copies another entry and turns its reason into a message for a LocContext.
 */
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    public class InvoiceIgnoredInExport
    {
        [IgnoreDataMember]
        public ExportableElement Invoice { get; set; } = null;

        public InvoiceIgnoredInExport() { }
        /// <summary>
        /// Reads the source's members directly, so a null invoice throws NullReferenceException.
        /// The reason goes through GetReasonMessage, and the same Invoice value is passed on.
        /// </summary>
        public InvoiceIgnoredInExport(InvoiceIgnoredInExport invoice, LocContext locContext)
            : this(invoice.InvoiceId, InvoicesHelpersExtenstions.GetReasonMessage(locContext, invoice.ReasonMessage), invoice.Name, invoice.Invoice)
        {
        }

        public InvoiceIgnoredInExport(Guid invoiceId, string reasonMessage, string invoiceName, ExportableElement invoice)
        {
            InvoiceId = invoiceId;
            Name = invoiceName;
            ReasonMessage = reasonMessage;
            Invoice = invoice;
        }

        [DataMember]
        public Guid InvoiceId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string ReasonMessage { get; set; }
    }
}
