// Stand-in for the Android system's side of an app (not on this host): what Android itself does for
// a running app. It makes the application named in the manifest and calls its OnCreate, starts a
// screen for an intent and drives its lifecycle (OnCreate -> OnStart -> OnResume), records every
// StartActivity so a driver can follow it to the next screen, finishes screens (OnPause -> OnStop ->
// OnDestroy, then the caller's OnActivityResult), answers permission requests (granted), hands out
// the system services, and delivers broadcasts to registered receivers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;

namespace Android.App
{
    public static partial class ActivityHost
    {
        static readonly object sync = new object();
        static readonly List<Activity> activities = new List<Activity>();
        static readonly Queue<StartRequest> started = new Queue<StartRequest>();
        static readonly List<(BroadcastReceiver Receiver, IntentFilter Filter, Context Context)> receivers = new List<(BroadcastReceiver, IntentFilter, Context)>();
        static readonly Dictionary<string, object> services = new Dictionary<string, object>();

        sealed class StartRequest
        {
            internal Intent Intent;
            internal Activity Caller;
            internal int RequestCode;
        }

        /// <summary>The package name of the manifest.</summary>
        public static string PackageName { get; set; } = "com.quadevo.quadevo";

        /// <summary>The version name of the manifest.</summary>
        public static string VersionName { get; set; } = "1.0";

        /// <summary>Where the app's private files and cache live on this host.</summary>
        public static string DataDirectory { get; set; } = Path.Combine(Path.GetTempPath(), "android-host", "com.quadevo.quadevo");

        public static Application Application { get; private set; }

        /// <summary>The screens alive, oldest first; the last is the one in front.</summary>
        public static IReadOnlyList<Activity> Activities
        {
            get { lock (sync) return activities.ToArray(); }
        }

        public static Activity Current
        {
            get { lock (sync) return activities.LastOrDefault(); }
        }

        /// <summary>Makes the application of the given type, as Android does at process start, and calls its OnCreate.</summary>
        public static Application CreateApplication(Type applicationType)
        {
            // The device's runtime has the legacy code pages (ISO-8859-x ...) built in; .NET has them as a provider.
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
            var application = (Application)New(applicationType);
            Application = application;
            Application.Context = application;
            application.OnCreate();
            return application;
        }

        /// <summary>The intent the launcher sends to open the app's main screen.</summary>
        public static Intent LauncherIntent(Type activityType)
        {
            var intent = new Intent(Intent.ActionMain) { Component = activityType };
            intent.AddCategory(Intent.CategoryLauncher);
            intent.AddFlags(ActivityFlags.NewTask);
            return intent;
        }

        /// <summary>Waits until a StartActivity is waiting to be followed; false when none came in time.</summary>
        public static bool WaitForStarted(TimeSpan timeout)
        {
            lock (sync)
            {
                if (started.Count == 0)
                    System.Threading.Monitor.Wait(sync, timeout);
                return started.Count > 0;
            }
        }

        /// <summary>Starts the screen of the next intent StartActivity asked for, as Launch does; null when none waits.</summary>
        public static Activity LaunchNext()
        {
            StartRequest request;
            lock (sync)
            {
                if (started.Count == 0)
                    return null;
                request = started.Dequeue();
            }
            return Launch(request.Intent, request.Caller, request.RequestCode);
        }

        /// <summary>Makes the screen the intent names and runs OnCreate, OnStart and OnResume; the screen in front before is paused and stopped.</summary>
        public static Activity Launch(Intent intent)
        {
            return Launch(intent, null, -1);
        }

        static Activity Launch(Intent intent, Activity caller, int requestCode)
        {
            if (intent.Component == null || !typeof(Activity).IsAssignableFrom(intent.Component))
                throw new ActivityNotFoundException("No activity found to handle " + intent.Action);

            var previous = Current;
            previous?.PerformPause();

            var activity = (Activity)New(intent.Component);
            activity.Intent = intent;
            activity.Caller = caller;
            activity.RequestCode = requestCode;
            lock (sync)
                activities.Add(activity);

            activity.PerformCreate(null);
            if (!activity.IsFinishing)
            {
                activity.PerformStart();
                if (!activity.IsFinishing)
                    activity.PerformResume();
            }

            if (previous != null && !previous.IsFinishing)
                previous.PerformStop();
            return activity;
        }

        internal static void Start(Intent intent, Activity caller, int requestCode)
        {
            lock (sync)
            {
                started.Enqueue(new StartRequest { Intent = intent, Caller = caller, RequestCode = requestCode });
                System.Threading.Monitor.PulseAll(sync);
            }
        }

        internal static void Finish(Activity activity)
        {
            lock (sync)
            {
                if (!activities.Remove(activity))
                    return;
            }

            if (activity.IsResumed)
                activity.PerformPause();
            activity.PerformStop();
            activity.PerformDestroy();

            if (activity.Caller != null && activity.RequestCode >= 0)
                activity.Caller.PerformActivityResult(activity.RequestCode, activity.ResultCode, activity.ResultData);
        }

        internal static Permission CheckPermission(string permission)
        {
            return Permission.Granted;
        }

        internal static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            var results = permissions.Select(CheckPermission).ToArray();
            activity.DeliverPermissionsResult(requestCode, permissions, results);
        }

        internal static object GetSystemService(string name)
        {
            lock (sync)
            {
                if (!services.TryGetValue(name, out var service))
                {
                    service = NewService(name);
                    if (service != null)
                        services[name] = service;
                }
                return service;
            }
        }

        static object NewService(string name)
        {
            switch (name)
            {
                case Context.ConnectivityService:
                    return new Android.Net.ConnectivityManager();
                case Context.InputMethodService:
                    return new Android.Views.InputMethods.InputMethodManager();
                case Context.LayoutInflaterService:
                    return new Android.Views.LayoutInflater(Application);
                case Context.LocationService:
                    return new Android.Locations.LocationManager();
                case Context.NotificationService:
                    return new NotificationManager();
                default:
                    return null;
            }
        }

        internal static void RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter, Context context)
        {
            lock (sync)
                receivers.Add((receiver, filter, context));
        }

        internal static void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (sync)
                receivers.RemoveAll(r => r.Receiver == receiver);
        }

        // A registered receiver gets the context it was registered with, as on Android.
        internal static void Broadcast(Context context, Intent intent)
        {
            (BroadcastReceiver Receiver, IntentFilter Filter, Context Context)[] targets;
            lock (sync)
                targets = receivers.Where(r => r.Filter == null || r.Filter.HasAction(intent.Action)).ToArray();
            foreach (var target in targets)
                target.Receiver.OnReceive(target.Context, intent);
            if (intent.Component != null && typeof(BroadcastReceiver).IsAssignableFrom(intent.Component))
                ((BroadcastReceiver)New(intent.Component)).OnReceive(context, intent);
        }

        // Android makes app objects through their (IntPtr, JniHandleOwnership) or default constructor.
        static object New(Type type)
        {
            var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            var peer = type.GetConstructor(flags, null, new[] { typeof(IntPtr), typeof(JniHandleOwnership) }, null);
            if (type.GetConstructor(flags, null, Type.EmptyTypes, null) == null && peer != null)
                return peer.Invoke(new object[] { IntPtr.Zero, JniHandleOwnership.DoNotTransfer });
            return Activator.CreateInstance(type, true);
        }
    }
}
