/*
 * Defines invoice use types as single-bit values 1, 2, 4, 8 and 16, with Professional an alias of
 * Invoice, plus a filter enum.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    public enum InvoiceUseType
    {
        [EnumMember]
        Invoice = 1 << 0,
        [EnumMember]
        Advance = 1 << 1,
        [EnumMember]
        Purchase = 1 << 2,
        [EnumMember]
        Subscription = 1 << 3,
        [EnumMember]
        MissionOrder = 1 << 4,
        Professional = Invoice,
    }

    /// <summary>
    /// The filter's bits sit one place higher, so casting InvoiceUseType.Invoice (1) here gives no
    /// named member.
    /// </summary>
    public enum InvoiceUseTypeFilter
    {
        [EnumMember]
        AllInvoices,
        [EnumMember]
        Invoice = 1 << 1,
        [EnumMember]
        Advance = 1 << 2,
        [EnumMember]
        Purchase = 1 << 3,
        [EnumMember]
        Subscription = 1 << 4
    }
}
