// Stand-in for Xamarin.Azure.NotificationHubs.Android (not served off an Android SDK): the hub the
// app registers its push token with. This host reaches no hub: the registration is kept in memory.
using System.Collections.Generic;
using Android.Content;

namespace WindowsAzure.Messaging
{
    public partial class NotificationHub : Java.Lang.Object
    {
        readonly Dictionary<string, string[]> registrations = new Dictionary<string, string[]>();

        public NotificationHub(string notificationHubPath, string connectionString, Context context)
        {
        }

        public void Register(string pnsHandle, params string[] tags)
        {
            registrations[pnsHandle] = tags;
        }

        public void UnregisterAll(string pnsHandle)
        {
            registrations.Remove(pnsHandle);
        }
    }
}
