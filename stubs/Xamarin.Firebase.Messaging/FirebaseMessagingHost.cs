// Stand-in for Firebase Cloud Messaging's delivery (not on this host): a data message pushed to the
// device goes to the app's service whose intent filter takes com.google.firebase.MESSAGING_EVENT, made
// as Android makes services, in its OnMessageReceived.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;

namespace Firebase.Messaging
{
    public static class FirebaseMessagingHost
    {
        const string MessagingEvent = "com.google.firebase.MESSAGING_EVENT";

        /// <summary>Delivers a data message to the app's messaging service; false when the app declares none.</summary>
        public static bool Deliver(IDictionary<string, string> data)
        {
            var serviceType = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a =>
                {
                    try { return a.GetTypes(); }
                    catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
                })
                .FirstOrDefault(t => typeof(FirebaseMessagingService).IsAssignableFrom(t) && !t.IsAbstract
                    && t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(MessagingEvent)));
            if (serviceType == null)
                return false;

            var service = (FirebaseMessagingService)Activator.CreateInstance(serviceType, true);
            var message = new RemoteMessage();
            foreach (var entry in data)
                message.Data[entry.Key] = entry.Value;
            service.OnMessageReceived(message);
            return true;
        }
    }
}
