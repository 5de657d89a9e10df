// Stand-in for the app's C# binding of the Intercom Android SDK (not served off an Android SDK): the
// messenger client, user registration and push client the app calls. This host reaches no Intercom:
// registering a user does nothing, no push is Intercom's, and the messenger opens as another app would.
using System.Collections.Generic;

namespace Binding.Intercom.Android
{
    public partial class Intercom : Java.Lang.Object
    {
        static Intercom client;

        public static void Initialize(global::Android.App.Application application, string apiKey, string appId)
        {
            client = new Intercom();
        }

        public static Intercom Client()
        {
            return client;
        }

        public void RegisterIdentifiedUser(Identity.Registration registration)
        {
        }

        public void Logout()
        {
        }

        public void DisplayMessenger()
        {
            global::Android.App.Application.Context.StartActivity(new global::Android.Content.Intent("Intercom messenger"));
        }
    }
}

namespace Binding.Intercom.Android.Identity
{
    public partial class Registration : Java.Lang.Object
    {
        public static Registration Create()
        {
            return new Registration();
        }

        public string UserId { get; private set; }

        public string Email { get; private set; }

        public Registration WithUserId(string userId)
        {
            UserId = userId;
            return this;
        }

        public Registration WithEmail(string email)
        {
            Email = email;
            return this;
        }
    }
}

namespace Binding.Intercom.Android.Push
{
    public partial class IntercomPushClient : Java.Lang.Object
    {
        public bool IsIntercomPush(IDictionary<string, string> message)
        {
            return false;
        }

        public void HandlePush(global::Android.App.Application application, IDictionary<string, string> message)
        {
        }

        public void SendTokenToIntercom(global::Android.App.Application application, string token)
        {
        }
    }
}
