/*
 * Holds an Id with a user mail, a coworker mail, a first and last name and a coworker full name,
 * all as plain settable properties.
 */
using System;

namespace NoteDeFraisPortable.Model.CrossGuestDuplication
{
    public class InvoiceCrossGuestControlData
    {
        public Guid Id { get; set; }

        public string UserMail { get; set; }

        public string CoworkerMail { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string CoworkerFullName { get; set; }
    }
}
