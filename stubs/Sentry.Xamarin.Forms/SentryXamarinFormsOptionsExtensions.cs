// Stand-in for Sentry.Xamarin.Forms (not served here): the option that adds the Xamarin.Forms
// integration. The SDK is not started on this host, so there is nothing to add it to.
namespace Sentry
{
    public static class SentryXamarinFormsOptionsExtensions
    {
        public static void AddXamarinFormsIntegration(this SentryXamarinOptions options)
        {
        }
    }
}
