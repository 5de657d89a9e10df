// Stand-in for Xamarin.Azure.NotificationHubs.Android (not served off an Android SDK): the hub the
// app registers its push token with. This host reaches no hub: the registrations are kept in memory
// for the process, where the host can read them.
using System.Collections.Generic;
using Android.Content;

namespace WindowsAzure.Messaging
{
    public partial class NotificationHub : Java.Lang.Object
    {
        static readonly Dictionary<string, string[]> registrations = new Dictionary<string, string[]>();

        public NotificationHub(string notificationHubPath, string connectionString, Context context)
        {
        }

        /// <summary>The tags each push handle is registered under.</summary>
        public static IReadOnlyDictionary<string, string[]> Registrations
        {
            get
            {
                lock (registrations)
                    return new Dictionary<string, string[]>(registrations);
            }
        }

        public void Register(string pnsHandle, params string[] tags)
        {
            lock (registrations)
                registrations[pnsHandle] = tags;
        }

        public void UnregisterAll(string pnsHandle)
        {
            lock (registrations)
                registrations.Remove(pnsHandle);
        }
    }
}
