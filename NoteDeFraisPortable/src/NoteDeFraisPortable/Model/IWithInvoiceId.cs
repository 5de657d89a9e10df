/*
 * Required, non-nullable Invoice_Id Guid for objects tied to an invoice.
 */
using System;

namespace NoteDeFraisPortable.Model
{
    public interface IWithInvoiceId
    {
        Guid Invoice_Id { get; set; }

    }
}
