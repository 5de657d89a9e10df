// Stand-in for Mono.Android (not on this host): Android.Content.Intent, a request to start a screen
// (its component is the activity's .NET type) with an action, data, flags and extras.
using System;
using System.Collections.Generic;
using Android.OS;

namespace Android.Content
{
    public partial class Intent : Java.Lang.Object
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ExtraCc = "android.intent.extra.CC";
        public const string ExtraMimeTypes = "android.intent.extra.MIME_TYPES";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraTitle = "android.intent.extra.TITLE";

        Bundle extras = new Bundle();
        readonly List<string> categories = new List<string>();

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public Intent(Context packageContext, Type type)
        {
            // The context is ignored, and the component is the activity's .NET type rather than a
            // package and class name as on Android.
            Component = type;
        }

        public Intent(Intent o)
        {
            Action = o.Action;
            Data = o.Data;
            Type = o.Type;
            Component = o.Component;
            Flags = o.Flags;
            categories.AddRange(o.categories);
            // Selector is not copied here, unlike Android's copy constructor.
            extras = new Bundle(o.extras);
        }

        /// <summary>The .NET type of the activity, service or receiver the intent names, if any.</summary>
        public Type Component { get; set; }

        public string Action { get; set; }

        public Android.Net.Uri Data { get; set; }

        public string DataString
        {
            get { return Data?.ToString(); }
        }

        public string Type { get; set; }

        public ActivityFlags Flags { get; set; }

        public ICollection<string> Categories
        {
            get { return categories; }
        }

        public Bundle Extras
        {
            get { return extras.KeySet().Count == 0 ? null : extras; }
        }

        public Intent Selector { get; set; }

        /// <summary>The activity that would handle the intent: its own component, when it names one, or the host's
        /// browser for a web link to view.</summary>
        public ComponentName ResolveActivity(Android.Content.PM.PackageManager pm)
        {
            var webLink = Action == ActionView && (Data?.Scheme == "http" || Data?.Scheme == "https");
            // Ignores the package manager and gives an empty name, whereas Android looks up a
            // matching activity and returns its name or null.
            return Component == null && !webLink ? null : new ComponentName();
        }

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            return this;
        }

        public Intent SetType(string type)
        {
            Type = type;
            return this;
        }

        public Intent SetDataAndType(Android.Net.Uri data, string type)
        {
            Data = data;
            Type = type;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent AddCategory(string category)
        {
            // Duplicates are kept; Android keeps the categories as a set.
            categories.Add(category);
            return this;
        }

        public static Intent CreateChooser(Intent target, string title)
        {
            var chooser = new Intent(ActionChooser);
            chooser.extras.Put(ExtraIntent, target);
            chooser.extras.Put(ExtraTitle, title);
            return chooser;
        }

        public bool HasExtra(string name)
        {
            return extras.ContainsKey(name);
        }

        public void RemoveExtra(string name)
        {
            extras.Remove(name);
        }

        public string GetStringExtra(string name)
        {
            // Turns any stored value into text, whereas Android gives null when the extra is not a
            // string.
            return extras.Get(name)?.ToString();
        }

        public bool GetBooleanExtra(string name, bool defaultValue)
        {
            return extras.GetBoolean(name, defaultValue);
        }

        public int GetIntExtra(string name, int defaultValue)
        {
            return extras.GetInt(name, defaultValue);
        }

        public Java.Lang.Object GetParcelableExtra(string name)
        {
            return extras.GetParcelable(name);
        }

        public Intent PutExtra(string name, string value)
        {
            extras.Put(name, value);
            return this;
        }

        public Intent PutExtra(string name, bool value)
        {
            extras.Put(name, value);
            return this;
        }

        public Intent PutExtra(string name, int value)
        {
            extras.Put(name, value);
            return this;
        }

        public Intent PutExtra(string name, string[] value)
        {
            extras.Put(name, value);
            return this;
        }

        public Intent PutExtra(string name, Java.Lang.Object value)
        {
            extras.Put(name, value);
            return this;
        }

        public Intent PutExtras(Bundle bundle)
        {
            foreach (var key in bundle.KeySet())
                extras.Put(key, bundle.Get(key));
            return this;
        }
    }

    [Flags]
    public enum ActivityFlags
    {
        NoHistory = 0x40000000,
        SingleTop = 0x20000000,
        NewTask = 0x10000000,
        ClearTop = 0x04000000,
        GrantReadUriPermission = 0x00000001,
        GrantWriteUriPermission = 0x00000002,
        ClearTask = 0x00008000,
        MultipleTask = 0x08000000,
        NoAnimation = 0x00010000,
        ReorderToFront = 0x00020000,
    }
}
