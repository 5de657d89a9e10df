// Stand-in for Xamarin.Essentials (not served usable here): the network never changes, so the event is never raised.
using System;

namespace Xamarin.Essentials
{
    public enum NetworkAccess
    {
        Unknown = 0,
        None = 1
    }

    public static class Connectivity
    {
        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;
    }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public NetworkAccess NetworkAccess { get; }
    }
}
