// Stand-in for Xamarin.Firebase.Messaging (not served off an Android SDK): Firebase Cloud Messaging.
// This host reaches no Firebase: the device token is made up on the first start of a data directory
// and kept there (FirebaseMessagingHost), and a message arrives only when a driver delivers one.
using System.Collections.Generic;

namespace Firebase.Messaging
{
    public partial class FirebaseMessaging : Java.Lang.Object
    {
        static readonly FirebaseMessaging instance = new FirebaseMessaging();

        public static FirebaseMessaging Instance
        {
            get { return instance; }
        }

        /// <summary>The device's registration token, as Firebase answers it once it has one.</summary>
        public Android.Gms.Tasks.Task GetToken()
        {
            return Android.Gms.Tasks.Task.FromResult(new Java.Lang.String(FirebaseMessagingHost.Token()));
        }
    }

    public partial class FirebaseMessagingService : Android.App.Service
    {
        public virtual void OnMessageReceived(RemoteMessage message)
        {
        }

        public virtual void OnNewToken(string token)
        {
        }
    }

    public partial class RemoteMessage : Java.Lang.Object
    {
        public IDictionary<string, string> Data { get; } = new Dictionary<string, string>();
    }
}
