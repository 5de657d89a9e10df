// Stand-in for Xamarin.Essentials (not served usable here): no mail app, so composing does nothing.
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Email
    {
        public static Task ComposeAsync(EmailMessage message) => Task.CompletedTask;
    }

    public class EmailMessage
    {
        public EmailMessage(string subject, string body, params string[] to)
        {
            Subject = subject;
            Body = body;
            To = to;
        }

        public string Subject { get; }

        public string Body { get; }

        public string[] To { get; }
    }
}
