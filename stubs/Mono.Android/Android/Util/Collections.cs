// Stand-in for Mono.Android (not on this host): Android.Util's sparse arrays, as dictionaries.
using System.Collections.Generic;

namespace Android.Util
{
    public partial class SparseBooleanArray : Java.Lang.Object
    {
        readonly SortedDictionary<int, bool> values = new SortedDictionary<int, bool>();

        public SparseBooleanArray()
        {
        }

        public SparseBooleanArray(int initialCapacity)
        {
        }

        public bool Get(int key, bool valueIfKeyNotFound)
        {
            return values.TryGetValue(key, out var value) ? value : valueIfKeyNotFound;
        }

        public void Put(int key, bool value)
        {
            values[key] = value;
        }

        public int Size()
        {
            return values.Count;
        }

        public bool ValueAt(int index)
        {
            // A negative index gives false here, where Android throws
            // ArrayIndexOutOfBoundsException.
            var i = 0;
            foreach (var value in values.Values)
            {
                if (i++ == index)
                    return value;
            }
            return false;
        }
    }
}
