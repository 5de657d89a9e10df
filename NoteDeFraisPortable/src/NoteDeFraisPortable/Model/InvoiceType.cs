/*
 * Bit flags for invoice kinds; Reimbursable | Billable = 2 | 8 = 10. AllInvoices is bit 1 itself,
 * not the union of the others.
 */
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    [Flags]
    public enum InvoiceType
    {
        [EnumMember]
        AllInvoices = 1,
        [EnumMember]
        Reimbursable = 2,
        [EnumMember]
        MileageExpenses = 4,
        [EnumMember]
        Billable = 8
    }
}
