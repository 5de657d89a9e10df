/*
 * Merges a dictionary with filtered fallback values, where the caller's own entries always win,
 * and copies a read-only dictionary into a mutable one.
 */
using System.Collections.Generic;
using System.Linq;

namespace Bratera.Service.Common
{
    public static class CollectionHelpers
    {
        public static Dictionary<TKey, TValue> WithDefaults<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> dictionary, IReadOnlyDictionary<TKey, TValue> defaultValues, IList<TKey> onlyOverrideTheseKeys = null, IList<TKey> dontOverrideTheseKeys = null)
        {
            // Null defaults act as an empty set. A default survives only if it is in the allow
            // list, when one is given, and not in the deny list.
            var filteredDefaults = defaultValues?.Where(kvp => onlyOverrideTheseKeys == null || onlyOverrideTheseKeys.Contains(kvp.Key))
                                                 .Where(kvp => dontOverrideTheseKeys == null || !dontOverrideTheseKeys.Contains(kvp.Key))
                                                 .ToDictionary(c => c.Key, c => c.Value)
                                   ?? new Dictionary<TKey, TValue>();

            // Only defaults whose key is missing are appended, so keys never clash in
            // ToDictionary. A null dictionary returns the filtered defaults. Example: {a:1} with
            // filtered {a:9,b:2} gives {a:1,b:2}.
            return dictionary?.Concat(filteredDefaults.Where(kvp => !dictionary.ContainsKey(kvp.Key)))
                              .ToDictionary(c => c.Key, c => c.Value)
                   ?? filteredDefaults;
        }

        public static Dictionary<TKey, TValue> ToDictionary<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> dict)
        {
            // This resolves to the LINQ overload with selectors, not to this method. The copy uses
            // the default key comparer.
            return dict.ToDictionary(keyValuePair => keyValuePair.Key, keyValuePair => keyValuePair.Value);
        }
    }
}
