/*
 * Exposes offer reminders as a single readable and writable string.
 */
namespace Bratera.Service.Common
{
    public interface IWithOfferReminders
    {
        string OfferRemindersStr { get; set; }
    }
}
