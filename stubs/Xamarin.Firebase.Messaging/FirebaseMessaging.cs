// Stand-in for Xamarin.Firebase.Messaging (not served off an Android SDK): Firebase Cloud Messaging.
// This host reaches no Firebase: there is no push token and no message ever arrives.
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

        public Android.Gms.Tasks.Task GetToken()
        {
            return Android.Gms.Tasks.Task.FromResult(null);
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
