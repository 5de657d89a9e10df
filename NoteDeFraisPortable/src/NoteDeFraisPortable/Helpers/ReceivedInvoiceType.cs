/*
 * Lists twelve received-invoice kinds, each an EnumMember with a Description attribute holding
 * display text that System.ComponentModel reflection can read.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Helpers
{
    /// <summary>
    /// The data contract namespace comes from a shared constant, and members serialize by name, so
    /// renaming one changes its serialized value.
    /// </summary>
    [DataContract(Namespace = Bratera.Service.Common.Constants.DataContract.Namespace)]
    public enum ReceivedInvoiceType
    {
        /// <summary>
        /// Values are explicit and run 0 to 11 in declaration order, so adding a member elsewhere
        /// does not renumber the others.
        /// </summary>
        [EnumMember]
        [Description("Invoice (art. 6, 7.2 and 7.3 of RD 1619/2012)")]
        F1 = 0,

        [EnumMember]
        [Description("Simplified Invoice and Invoices without identification of the recipient art. 6.1.d) RD 1619/2012")]
        F2 = 1,

        [EnumMember]
        [Description("Invoice issued to replace simplified invoiced and declared invoices")]
        F3 = 2,

        [EnumMember]
        [Description("Invoice summary entry")]
        F4 = 3,

        [EnumMember]
        [Description("Imports (DUA)")]
        F5 = 4,

        [EnumMember]
        [Description("Accounting supporting documents")]
        F6 = 5,

        [EnumMember]
        [Description("Corrective Invoice (Error based on law and Art. 80 One Two and Six LIVA)")]
        R1 = 6,

        [EnumMember]
        [Description("Corrective Invoice (Art. 80.3)")]
        R2 = 7,

        [EnumMember]
        [Description("Corrective Invoice (Art. 80.4)")]
        R3 = 8,

        [EnumMember]
        [Description("Corrective Invoice (Rest)")]
        R4 = 9,

        [EnumMember]
        [Description("Corrective Invoice in simplified invoices")]
        R5 = 10,

        [EnumMember]
        [Description("Customs - Complementary clearance")]
        LC = 11
    }
}
