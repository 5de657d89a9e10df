// Stand-in for Xamarin.Azure.NotificationHubs.Android (not served off an Android SDK): the hub the
// app registers its push token with. This host reaches no hub, so registering does nothing.
using Android.Content;

namespace WindowsAzure.Messaging
{
    public partial class NotificationHub : Java.Lang.Object
    {
        public NotificationHub(string notificationHubPath, string connectionString, Context context)
        {
        }

        public void Register(string pnsHandle, params string[] tags)
        {
        }

        public void UnregisterAll(string pnsHandle)
        {
        }
    }
}
