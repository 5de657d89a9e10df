// Stand-in for Mono.Android (not on this host): Android.Content.Context, a screen's or the
// application's link to the system: services, resources, files and starting other screens, all
// answered by the stand-in host (Android.App.ActivityHost).
using System;
using System.IO;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;

namespace Android.Content
{
    public abstract partial class Context : Java.Lang.Object
    {
        public const string ConnectivityService = "connectivity";
        public const string InputMethodService = "input_method";
        public const string LayoutInflaterService = "layout_inflater";
        public const string LocationService = "location";
        public const string NotificationService = "notification";
        public const string StorageService = "storage";
        public const string VibratorService = "vibrator";

        protected Context()
        {
        }

        protected Context(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public virtual Context ApplicationContext
        {
            // Falls back to this context itself when no application context is set; on Android it
            // is always the application's context.
            get { return Android.App.Application.Context ?? this; }
        }

        public virtual string PackageName
        {
            get { return Android.App.ActivityHost.PackageName; }
        }

        public virtual PackageManager PackageManager
        {
            get { return new PackageManager(); }
        }

        public virtual Resources Resources
        {
            get { return Resources.System; }
        }

        public virtual AssetManager Assets
        {
            get { return Resources.Assets; }
        }

        public virtual ContentResolver ContentResolver
        {
            get { return new ContentResolver(); }
        }

        public virtual Resources.Theme Theme
        {
            // Gives a new theme on each read, whereas an Android context keeps one theme of its
            // own.
            get { return Resources.NewTheme(); }
        }

        public virtual Java.IO.File CacheDir
        {
            get { return HostDir("cache"); }
        }

        public virtual Java.IO.File FilesDir
        {
            get { return HostDir("files"); }
        }

        public virtual Java.IO.File GetExternalFilesDir(string type)
        {
            return HostDir(type == null ? "external" : Path.Combine("external", type));
        }

        static Java.IO.File HostDir(string name)
        {
            var dir = new Java.IO.File(Path.Combine(Android.App.ActivityHost.DataDirectory, name));
            dir.Mkdirs();
            return dir;
        }

        public virtual object GetSystemService(string name)
        {
            return Android.App.ActivityHost.GetSystemService(name);
        }

        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            // The mode is ignored here.
            return SharedPreferences.Get(name);
        }

        public Android.Content.Res.TypedArray ObtainStyledAttributes(Android.Util.IAttributeSet set, int[] attrs)
        {
            // Ignores attrs, so the array reads only from the attribute set; on Android it holds
            // the values for the requested attributes.
            return new Android.Content.Res.TypedArray(set);
        }

        public virtual void StartActivity(Intent intent)
        {
            Android.App.ActivityHost.Start(intent, null, -1);
        }

        public virtual void SendBroadcast(Intent intent)
        {
            Android.App.ActivityHost.Broadcast(this, intent);
        }

        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            Android.App.ActivityHost.RegisterReceiver(receiver, filter, this);
            // Always null, whereas Android returns a sticky broadcast that matches the filter, if
            // any.
            return null;
        }

        public virtual void UnregisterReceiver(BroadcastReceiver receiver)
        {
            Android.App.ActivityHost.UnregisterReceiver(receiver);
        }

        public virtual Permission CheckSelfPermission(string permission)
        {
            return Android.App.ActivityHost.CheckPermission(permission);
        }
    }

    public partial class ContextWrapper : Context
    {
        protected ContextWrapper()
        {
        }

        public ContextWrapper(Context @base)
        {
            // Stored only: no member of Context forwards to it, unlike Android's ContextWrapper,
            // which forwards every call to its base.
            BaseContext = @base;
        }

        protected ContextWrapper(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public Context BaseContext { get; private set; }
    }

    public enum FileCreationMode
    {
        Private = 0,
    }

    public partial class ComponentName : Java.Lang.Object
    {
        internal ComponentName()
        {
        }
    }
}
