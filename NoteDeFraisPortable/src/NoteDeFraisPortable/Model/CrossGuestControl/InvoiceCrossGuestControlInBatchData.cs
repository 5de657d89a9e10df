/*
 * Holds one row of cross-guest control data for batch use: an Id, the user's and coworker's mails,
 * and the mails and names of the crossed invoice's user and coworker.
 */
using System;

namespace NoteDeFraisPortable.Model.CrossGuestControl
{
    public class InvoiceCrossGuestControlInBatchData
    {
        public Guid Id { get; set; }

        public string UserMail { get; set; }

        public string CoworkerMail { get; set; }

        public string CrossedInvoiceUserMail { get; set; }

        public string CrossedInvoiceCoworkerMail { get; set; }

        public string CrossedInvoiceUserFirstName { get; set; }

        public string CrossedInvoiceUserLastName { get; set; }

        public string CrossedInvoiceCoworkerFullName { get; set; }
    }
}
