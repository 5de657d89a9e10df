/*
 * Sender mailbox kinds, numbered from one, that key outgoing email address lookups.
 */
namespace Bratera.Email
{
    public enum EmailSenderAccountType
    {
        Account = 1,
        Support = 2,
        MailingList = 3,
        Billing = 4,
        Finance = 5,
    }
}
