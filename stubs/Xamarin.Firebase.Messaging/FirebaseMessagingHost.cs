// Stand-in for what Firebase Cloud Messaging does on a device (not on this host): its start-up
// provider, the device token and the delivery of messages. At process start (before the application's
// OnCreate) Firebase gets the device its token; a new one (the first start of a data directory: it is
// kept in the app's shared preferences, so it stays the same on a return) is handed, on a background
// thread once the app shows its first screen (Firebase gets it from its servers meanwhile), to OnNewToken
// of the app's service that the manifest registers for com.google.firebase.INSTANCE_ID_EVENT (else the
// MESSAGING_EVENT one), as Firebase does. A driver delivers a push through Deliver, to the MESSAGING_EVENT
// service.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;

namespace Firebase.Messaging
{
    public static partial class FirebaseMessagingHost
    {
        const string MessagingEvent = "com.google.firebase.MESSAGING_EVENT";
        const string InstanceIdEvent = "com.google.firebase.INSTANCE_ID_EVENT";
        static readonly object sync = new object();

        /// <summary>Hands a pushed message carrying these data to OnMessageReceived of the app's messaging service.</summary>
        public static void Deliver(IDictionary<string, string> data)
        {
            var message = new RemoteMessage();
            foreach (var entry in data)
                message.Data[entry.Key] = entry.Value;
            NewService().OnMessageReceived(message);
        }

        internal static string Token()
        {
            return Token(out _);
        }

        static string Token(out bool made)
        {
            lock (sync)
            {
                var preferences = Application.Context.GetSharedPreferences("com.google.firebase.messaging", FileCreationMode.Private);
                var token = preferences.GetString("token", null);
                made = token == null;
                if (made)
                {
                    token = RandomChars(22) + ":APA91b" + RandomChars(134);
                    preferences.Edit().PutString("token", token).Commit();
                }
                return token;
            }
        }

        internal static void Start()
        {
            var token = Token(out var made);
            if (made)
                ((Application)Application.Context).RegisterActivityLifecycleCallbacks(new FirstScreen(() =>
                    Task.Run(() => (NewService(InstanceIdEvent) ?? NewService()).OnNewToken(token))));
        }

        // The service Android resolves the intent to: the app's [Service] with that intent filter.
        static FirebaseMessagingService NewService(string action = MessagingEvent)
        {
            var type = Application.Context.GetType().Assembly.GetTypes().FirstOrDefault(t => typeof(FirebaseMessagingService).IsAssignableFrom(t)
                && t.GetCustomAttribute<ServiceAttribute>() != null
                && t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(action)));
            return type == null ? null : (FirebaseMessagingService)Activator.CreateInstance(type, true);
        }

        // Runs its action once, when the app's first screen is resumed.
        sealed class FirstScreen : Java.Lang.Object, Application.IActivityLifecycleCallbacks
        {
            Action action;

            public FirstScreen(Action action)
            {
                this.action = action;
            }

            public void OnActivityResumed(Activity activity)
            {
                Interlocked.Exchange(ref action, null)?.Invoke();
            }

            public void OnActivityCreated(Activity activity, Android.OS.Bundle savedInstanceState) { }

            public void OnActivityDestroyed(Activity activity) { }

            public void OnActivityPaused(Activity activity) { }

            public void OnActivitySaveInstanceState(Activity activity, Android.OS.Bundle outState) { }

            public void OnActivityStarted(Activity activity) { }

            public void OnActivityStopped(Activity activity) { }
        }

        static string RandomChars(int count)
        {
            const string alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789-_";
            return new string(Enumerable.Range(0, count).Select(_ => alphabet[RandomNumberGenerator.GetInt32(alphabet.Length)]).ToArray());
        }
    }

    // Firebase's start-up provider, which its library adds to the app's manifest.
    [ContentProvider(new[] { "com.quadevo.quadevo.firebaseinitprovider" })]
    sealed class FirebaseInitProvider : ContentProvider
    {
        public override bool OnCreate()
        {
            FirebaseMessagingHost.Start();
            return false;
        }
    }
}
