// Stand-in for Xamarin.Essentials (not served usable here): preferences kept in memory for the run.
using System.Collections.Concurrent;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        private static readonly ConcurrentDictionary<string, string> values = new ConcurrentDictionary<string, string>();

        public static void Set(string key, string value)
        {
            values[key] = value;
        }
    }
}
