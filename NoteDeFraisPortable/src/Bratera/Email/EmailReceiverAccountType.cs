/*
 * Mailbox kinds, numbered from one, that key a company's incoming email addresses.
 */
namespace Bratera.Email
{
    public enum EmailReceiverAccountType
    {
        Expenses = 1,
        Support = 2,
        Sales = 3,
    }
}
