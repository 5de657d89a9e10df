/*
 * Links one invoice Id to one transaction Id as a synced, bindable record. Every instance gets its
 * own new Guid Id; the two-argument constructor chains to the empty constructor so that this Id is
 * set first.
 */
using System;
using System.Runtime.Serialization;
using SQLite.Net.Attributes;

namespace NoteDeFraisPortable.Model
{
    public class InvoiceTransaction : ABindableWithSyncState, IWithLastChangedBy
    {
        public InvoiceTransaction()
        {
            Id = Guid.NewGuid();
        }

        public InvoiceTransaction(Guid invoiceId, Guid transactionId)
            : this()
        {
            Invoice_Id = invoiceId;
            Transaction_Id = transactionId;
        }

        [Column("Invoice_Id")]
        [DataMember]
        public Guid Invoice_Id { get; set; }

        [Column("Transaction_Id")]
        [DataMember]
        public Guid Transaction_Id { get; set; }
    }
}
