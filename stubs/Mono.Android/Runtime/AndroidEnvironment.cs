// Stand-in for Mono.Android (not on this host): Android.Runtime.AndroidEnvironment, where the app
// hears of exceptions no code caught; the host raises it for exceptions thrown out of a screen's
// lifecycle.
using System;

namespace Android.Runtime
{
    public static partial class AndroidEnvironment
    {
        public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;
    }

    public partial class RaiseThrowableEventArgs : EventArgs
    {
        public RaiseThrowableEventArgs(Exception e)
        {
            Exception = e;
        }

        public Exception Exception { get; private set; }

        public bool Handled { get; set; }
    }
}
