using System;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Contains all the properties on the invoice level which need a "link" to another object, 
    ///		e.g. paymentInstrument or categories, which may be located on the Rows.
    /// </summary>
    public interface IInvoiceLinks
    {
        /// <summary>
        /// Link fields are nullable Guids, so null means no link rather than an empty Guid.
        /// </summary>
        Guid? PaymentInstrument_Id { get; set; }

        Guid? Category_Id { get; set; }

        Guid? Project_Id { get; set; }

        Guid? Supplier_Id { get; set; }

        /// <summary>
        /// Nullable, so null stays apart from an explicit false.
        /// </summary>
        bool? ToReimburse { get; set; }
    }
}
