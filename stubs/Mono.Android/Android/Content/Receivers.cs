// Stand-in for Mono.Android (not on this host): broadcast receivers, intent filters and shared
// preferences, kept as Android keeps them in the app's data: one XML file a name,
// shared_prefs/<name>.xml under the host's data directory, read when first asked for and written
// on Commit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Android.Content
{
    public abstract partial class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed partial class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }

        public bool Exported { get; set; }
    }

    public partial class IntentFilter : Java.Lang.Object
    {
        readonly List<string> actions = new List<string>();

        public IntentFilter(string action)
        {
            actions.Add(action);
        }

        public int Priority { get; set; }

        internal bool HasAction(string action)
        {
            return actions.Contains(action);
        }
    }

    public partial class ActivityNotFoundException : Java.Lang.RuntimeException
    {
        public ActivityNotFoundException(string message)
            : base(message)
        {
        }
    }

    public partial interface ISharedPreferences
    {
        ISharedPreferencesEditor Edit();

        string GetString(string key, string defValue);
    }

    public partial interface ISharedPreferencesEditor
    {
        bool Commit();

        ISharedPreferencesEditor PutString(string key, string value);

        ISharedPreferencesEditor Remove(string key);
    }

    sealed partial class SharedPreferences : Java.Lang.Object, ISharedPreferences, ISharedPreferencesEditor
    {
        static readonly Dictionary<string, SharedPreferences> all = new Dictionary<string, SharedPreferences>();
        readonly Dictionary<string, string> values = new Dictionary<string, string>();
        readonly string path;

        SharedPreferences(string path)
        {
            this.path = path;
            if (!File.Exists(path))
                return;
            foreach (var entry in XDocument.Load(path).Root.Elements("string"))
                values[(string)entry.Attribute("name")] = entry.Value;
        }

        internal static SharedPreferences Get(string name)
        {
            var path = Path.Combine(Android.App.ActivityHost.DataDirectory, "shared_prefs", name + ".xml");
            lock (all)
            {
                if (!all.TryGetValue(path, out var preferences))
                    all[path] = preferences = new SharedPreferences(path);
                return preferences;
            }
        }

        public ISharedPreferencesEditor Edit()
        {
            // Returns the preferences themselves, so changes made through the editor can be read
            // at once, before Commit; on Android edits wait for commit or apply.
            return this;
        }

        public string GetString(string key, string defValue)
        {
            lock (values)
                return values.TryGetValue(key, out var value) ? value : defValue;
        }

        public bool Commit()
        {
            XDocument document;
            lock (values)
                document = new XDocument(new XDeclaration("1.0", "utf-8", "yes"),
                    new XElement("map", values.Select(v => new XElement("string", new XAttribute("name", v.Key), v.Value))));
            lock (this)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                var written = path + ".new";
                using (var writer = System.Xml.XmlWriter.Create(written, new System.Xml.XmlWriterSettings { Encoding = new System.Text.UTF8Encoding(false), Indent = true }))
                    document.Save(writer);
                File.Move(written, path, true);
            }
            // Always true here; a failed write throws instead of giving false.
            return true;
        }

        /// <summary>A null value removes the key, as on Android.</summary>
        public ISharedPreferencesEditor PutString(string key, string value)
        {
            lock (values)
            {
                if (value == null)
                    values.Remove(key);
                else
                    values[key] = value;
            }
            return this;
        }

        public ISharedPreferencesEditor Remove(string key)
        {
            lock (values)
                values.Remove(key);
            return this;
        }
    }
}

namespace Android.Content
{
    /// <summary>Opens a uri's content; on this host only file uris have content.</summary>
    public partial class ContentResolver : Java.Lang.Object
    {
        static string FilePath(Android.Net.Uri uri)
        {
            if (uri?.Scheme != "file" && uri?.Scheme != null)
                throw new Java.IO.FileNotFoundException("No content provider: " + uri);
            return uri.Path;
        }

        public System.IO.Stream OpenInputStream(Android.Net.Uri uri)
        {
            return System.IO.File.OpenRead(FilePath(uri));
        }

        public System.IO.Stream OpenOutputStream(Android.Net.Uri uri)
        {
            return System.IO.File.Create(FilePath(uri));
        }

        public Android.OS.ParcelFileDescriptor OpenFileDescriptor(Android.Net.Uri uri, string mode)
        {
            // The mode is ignored, and the file is always opened read-only.
            return Android.OS.ParcelFileDescriptor.Open(new Java.IO.File(FilePath(uri)), Android.OS.ParcelFileMode.ReadOnly);
        }

        /// <summary>No provider answers queries on this host.</summary>
        public Android.Database.ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            return null;
        }
    }
}
