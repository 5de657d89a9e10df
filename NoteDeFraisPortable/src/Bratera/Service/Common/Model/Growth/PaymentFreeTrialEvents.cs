/*
 * Holds constant event names for payment free-trial emails: the 30- and 10-day reminders, the
 * expiration notice and the activation notice.
 */
namespace Bratera.Service.Common.Model.Growth
{
    public static class PaymentFreeTrialEvents
    {
        public const string ReminderMail30DaysSent = "ThirtyDaysReminderMailSent";
        public const string ReminderMail10DaysSent = "ThenDaysReminderMailSent";
        public const string ExpirationMailSent = "ExpirationMailSent";
        public const string ActivationMailSent = "ActivationMailSent";
    }
}
