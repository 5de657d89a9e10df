// Stand-in for Sentry.Xamarin (not served here): SentryXamarin.Init and the options it hands to the
// caller. No error reports leave this host, so the options are only set and the SDK is not started.
using System;

namespace Sentry
{
    public class SentryXamarinOptions
    {
        public string Dsn { get; set; }

        public string Environment { get; set; }

        public bool AttachScreenshots { get; set; }

        public double? TracesSampleRate { get; set; }

        public Func<Breadcrumb, Breadcrumb> BeforeBreadcrumb { get; set; }

        public void AddExceptionFilterForType<TException>()
            where TException : Exception
        {
        }
    }

    public static class SentryXamarin
    {
        public static void Init(Action<SentryXamarinOptions> configureOptions)
        {
            configureOptions?.Invoke(new SentryXamarinOptions());
        }
    }
}
