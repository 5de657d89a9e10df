// Stand-in for the Android system's side of an app (not on this host): what Android itself does for
// a running app. It makes the application named in the manifest, starts the content providers of the
// app and its libraries, and calls the application's OnCreate; starts a screen for an intent and
// drives its lifecycle (OnCreate -> OnStart -> OnResume), keeping one back stack as a task does: the
// intent's NewTask|ClearTask, ClearTop, SingleTop and ReorderToFront flags and the screen's launch
// mode (singleTop, singleTask, singleInstance) are honoured; records every StartActivity so a driver
// can follow it to the next screen; finishes screens (OnPause -> OnStop -> OnDestroy), bringing the
// one below back (OnRestart -> OnStart -> OnActivityResult -> OnResume) unless a started screen is
// about to cover it; answers permission requests (granted), hands out the system services, and
// delivers broadcasts to registered receivers.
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
        // Screens finished while a started screen was waiting to be followed: Android stops and
        // destroys them once that screen is in front.
        static readonly List<Activity> finishing = new List<Activity>();
        static int lifecycleSteps;
        // The thread starting or finishing screens (the main thread) and what other threads posted to it meanwhile.
        static int lifecycleThread;
        static readonly List<Action> postedDuringStep = new List<Action>();
        // The thread starting a followed screen: a screen finished on another thread meanwhile goes once
        // that screen is up, as Android stops the one it covers only then.
        static System.Threading.Thread launchingThread;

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
            StartProviders(applicationType.Assembly);
            application.OnCreate();
            return application;
        }

        // Android starts the content providers of the merged manifest (the app's and those its
        // libraries bring) before the application's OnCreate; here they are the [ContentProvider]
        // classes of the app's assembly and of the assemblies it references that build on this one.
        static void StartProviders(Assembly appAssembly)
        {
            var thisAssembly = typeof(ActivityHost).Assembly.GetName().Name;
            var assemblies = new List<Assembly> { appAssembly };
            foreach (var name in appAssembly.GetReferencedAssemblies())
            {
                var assembly = Assembly.Load(name);
                if (assembly.GetReferencedAssemblies().Any(r => r.Name == thisAssembly))
                    assemblies.Add(assembly);
            }
            foreach (var type in assemblies.SelectMany(a => a.GetTypes()))
            {
                if (!type.IsAbstract && typeof(ContentProvider).IsAssignableFrom(type) && type.GetCustomAttribute<ContentProviderAttribute>() != null)
                    ((ContentProvider)New(type)).OnCreate();
            }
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
                launchingThread = System.Threading.Thread.CurrentThread;
            }
            try
            {
                return Launch(request.Intent, request.Caller, request.RequestCode);
            }
            finally
            {
                lock (sync)
                {
                    launchingThread = null;
                    System.Threading.Monitor.PulseAll(sync);
                }
            }
        }

        /// <summary>Makes the screen the intent names and runs OnCreate, OnStart and OnResume; the screen in front before is paused and stopped.</summary>
        public static Activity Launch(Intent intent)
        {
            return Launch(intent, null, -1);
        }

        static Activity Launch(Intent intent, Activity caller, int requestCode)
        {
            var type = intent.Component;
            if (type == null || !typeof(Activity).IsAssignableFrom(type))
                throw new ActivityNotFoundException("No activity found to handle " + intent.Action);

            BeginLifecycleStep();
            try
            {
                var flags = intent.Flags;
                var launchMode = type.GetCustomAttribute<ActivityAttribute>()?.LaunchMode ?? LaunchMode.Multiple;
                Activity previous, reused = null;
                var cleared = new List<Activity>();
                lock (sync)
                {
                    previous = activities.LastOrDefault();
                    var existing = activities.LastOrDefault(a => a.GetType() == type);
                    if (flags.HasFlag(ActivityFlags.NewTask) && flags.HasFlag(ActivityFlags.ClearTask))
                    {
                        // The task is emptied; the new screen is its root.
                        cleared.AddRange(activities);
                    }
                    else if (existing != null && (flags.HasFlag(ActivityFlags.ClearTop) || launchMode == LaunchMode.SingleTask))
                    {
                        // The screens above the existing one are finished; a standard screen is itself
                        // finished and made again, any other gets the intent.
                        cleared.AddRange(activities.Skip(activities.IndexOf(existing) + 1));
                        if (launchMode == LaunchMode.Multiple && !flags.HasFlag(ActivityFlags.SingleTop))
                            cleared.Add(existing);
                        else
                            reused = existing;
                    }
                    else if (existing != null && (flags.HasFlag(ActivityFlags.ReorderToFront) || launchMode == LaunchMode.SingleInstance))
                    {
                        reused = existing;
                        activities.Remove(existing);
                        activities.Add(existing);
                    }
                    else if (existing != null && existing == previous && (flags.HasFlag(ActivityFlags.SingleTop) || launchMode != LaunchMode.Multiple))
                    {
                        reused = existing;
                    }

                    cleared.Reverse();
                    foreach (var screen in cleared)
                    {
                        activities.Remove(screen);
                        screen.IsFinishing = true;
                    }
                }

                if (previous != null && previous.IsResumed)
                    previous.PerformPause();

                Activity activity;
                if (reused != null)
                {
                    activity = reused;
                    if (!activity.IsStarted)
                    {
                        activity.PerformRestart();
                        activity.PerformStart();
                    }
                    activity.PerformNewIntent(intent);
                    if (!activity.IsResumed)
                        activity.PerformResume();
                }
                else
                {
                    activity = (Activity)New(type);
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
                }

                // The screen that was in front is stopped once the new one covers it, and the
                // finished ones go.
                if (previous != null && previous != activity && !previous.IsFinishing && !previous.IsResumed && previous.IsStarted)
                    previous.PerformStop();
                foreach (var screen in cleared)
                    Destroy(screen);
                Activity[] finished;
                lock (sync)
                {
                    finished = finishing.ToArray();
                    finishing.Clear();
                }
                foreach (var screen in finished)
                    Destroy(screen);
                return activity;
            }
            finally
            {
                EndLifecycleStep();
            }
        }

        internal static void Start(Intent intent, Activity caller, int requestCode)
        {
            if (intent.Component == null && StartOutside(intent, caller, requestCode))
                return;
            lock (sync)
            {
                started.Enqueue(new StartRequest { Intent = intent, Caller = caller, RequestCode = requestCode });
                System.Threading.Monitor.PulseAll(sync);
            }
        }

        internal static void Finish(Activity activity)
        {
            BeginLifecycleStep();
            try
            {
                Activity below = null;
                lock (sync)
                {
                    while (launchingThread != null && launchingThread != System.Threading.Thread.CurrentThread)
                        System.Threading.Monitor.Wait(sync);
                    var front = activities.LastOrDefault() == activity;
                    if (!activities.Remove(activity))
                        return;
                    if (front)
                    {
                        // A screen started and not yet followed comes in front instead of the one below.
                        if (started.Any(r => r.Intent.Component != null && typeof(Activity).IsAssignableFrom(r.Intent.Component)))
                            finishing.Add(activity);
                        else
                            below = activities.LastOrDefault();
                    }
                }

                if (activity.IsResumed)
                    activity.PerformPause();
                lock (sync)
                {
                    if (finishing.Contains(activity))
                        return;
                }

                if (below != null)
                {
                    if (!below.IsStarted)
                    {
                        below.PerformRestart();
                        below.PerformStart();
                    }
                    if (activity.Caller == below)
                        DeliverResult(activity);
                    if (!below.IsResumed)
                        below.PerformResume();
                }
                Destroy(activity);
            }
            finally
            {
                EndLifecycleStep();
            }
        }

        static void Destroy(Activity activity)
        {
            if (activity.IsResumed)
                activity.PerformPause();
            if (activity.IsStarted)
                activity.PerformStop();
            activity.PerformDestroy();
            DeliverResult(activity);
        }

        // The caller gets the result of a screen it started for one, unless it is gone too.
        static void DeliverResult(Activity activity)
        {
            var caller = activity.Caller;
            activity.Caller = null;
            if (caller != null && activity.RequestCode >= 0 && !caller.IsFinishing && !caller.IsDestroyed)
                caller.PerformActivityResult(activity.RequestCode, activity.ResultCode, activity.ResultData);
        }

        /// <summary>True while the host is starting, bringing back or finishing a screen.</summary>
        internal static bool InLifecycleStep
        {
            get { return System.Threading.Volatile.Read(ref lifecycleSteps) > 0; }
        }

        static void BeginLifecycleStep()
        {
            if (System.Threading.Interlocked.Increment(ref lifecycleSteps) == 1)
                lifecycleThread = System.Environment.CurrentManagedThreadId;
        }

        // Once the screens have settled, the views waiting for a layout get it, as after a device's
        // next frame, and what other threads posted to the main thread meanwhile runs.
        static void EndLifecycleStep()
        {
            if (System.Threading.Interlocked.Decrement(ref lifecycleSteps) == 0)
            {
                Android.Widget.AdapterView.LayoutPending();
                Action[] posted;
                lock (sync)
                {
                    posted = postedDuringStep.ToArray();
                    postedDuringStep.Clear();
                }
                foreach (var action in posted)
                    action();
            }
        }

        /// <summary>
        /// An action posted to the main thread: it runs at once, unless another thread is starting or finishing
        /// a screen, as the main thread does then: it runs once that step is done.
        /// </summary>
        public static void PostToMainThread(Action action)
        {
            lock (sync)
            {
                if (InLifecycleStep && lifecycleThread != System.Environment.CurrentManagedThreadId)
                {
                    postedDuringStep.Add(action);
                    return;
                }
            }
            action();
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
