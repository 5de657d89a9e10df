// Stand-in for Mono.Android (not on this host): Android.Locations. This host has no position: the
// location manager knows no provider and never reports a fix.
using System.Collections.Generic;
namespace Android.Locations
{
    public partial class LocationManager : Java.Lang.Object
    {
        public const string NetworkProvider = "network";

        public IList<string> AllProviders
        {
            get { return new List<string>(); }
        }

        public bool IsProviderEnabled(string provider)
        {
            return false;
        }

        /// <summary>
        /// A provider that does not exist causes no error here, unlike Android, which throws
        /// IllegalArgumentException; the listener is never kept or called.
        /// </summary>
        public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener)
        {
        }

        public void RemoveUpdates(ILocationListener listener)
        {
        }
    }
}

namespace Android.Locations
{
    public partial class Location : Java.Lang.Object
    {
        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public double Altitude { get; set; }
    }

    public partial interface ILocationListener
    {
        void OnLocationChanged(Location location);

        void OnProviderDisabled(string provider);

        void OnProviderEnabled(string provider);

        void OnStatusChanged(string provider, Availability status, Android.OS.Bundle extras);
    }

    public enum Availability
    {
        OutOfService = 0,
        TemporarilyUnavailable = 1,
        Available = 2,
    }
}
