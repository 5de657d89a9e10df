// Stand-in for Mono.Android (not on this host): Android.OS.Bundle, a plain map of keyed values.
using System.Collections.Generic;

namespace Android.OS
{
    public partial class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public Bundle()
        {
        }

        public Bundle(Bundle bundle)
        {
            if (bundle != null)
            {
                foreach (var pair in bundle.values)
                    values[pair.Key] = pair.Value;
            }
        }

        public ICollection<string> KeySet()
        {
            return values.Keys;
        }

        /// <summary>
        /// A null key is never found here, and removing or putting one throws, whereas Android's
        /// Bundle accepts null as a key.
        /// </summary>
        public bool ContainsKey(string key)
        {
            return key != null && values.ContainsKey(key);
        }

        public void Remove(string key)
        {
            values.Remove(key);
        }

        public object Get(string key)
        {
            return key != null && values.TryGetValue(key, out var value) ? value : null;
        }

        internal void Put(string key, object value)
        {
            values[key] = value;
        }

        T GetValue<T>(string key, T defaultValue)
        {
            return key != null && values.TryGetValue(key, out var value) && value is T typed ? typed : defaultValue;
        }

        public string GetString(string key)
        {
            return GetValue<string>(key, null);
        }

        public bool GetBoolean(string key)
        {
            return GetValue(key, false);
        }

        public bool GetBoolean(string key, bool defaultValue)
        {
            return GetValue(key, defaultValue);
        }

        public int GetInt(string key)
        {
            return GetValue(key, 0);
        }

        public int GetInt(string key, int defaultValue)
        {
            return GetValue(key, defaultValue);
        }

        public Java.Lang.Object GetParcelable(string key)
        {
            return GetValue<Java.Lang.Object>(key, null);
        }

        public void PutString(string key, string value)
        {
            Put(key, value);
        }

        public void PutInt(string key, int value)
        {
            Put(key, value);
        }
    }
}
