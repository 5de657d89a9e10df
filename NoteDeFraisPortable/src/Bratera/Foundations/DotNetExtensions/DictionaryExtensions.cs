using System;
using System.Collections.Generic;

namespace Bratera.Foundations.DotNetExtensions
{
    public static class DictionaryExtensions
    {
        /// <summary>
        /// Sets the value of the key, adding the key when it is missing.
        /// </summary>
        public static void AddOrUpdate<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            dictionary[key] = value;
        }

        /// <summary>
        /// Adds every pair of the other dictionary (a key already present throws, as Add does).
        /// </summary>
        public static void AddRange<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, IDictionary<TKey, TValue> pairs)
        {
            foreach (var pair in pairs)
                dictionary.Add(pair.Key, pair.Value);
        }

        /// <summary>
        /// Copies every entry of the other dictionary into this one; its values win over existing ones.
        /// </summary>
        public static void Merge<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, IDictionary<TKey, TValue> other)
        {
            if (other == null)
                return;
            foreach (var pair in other)
                dictionary[pair.Key] = pair.Value;
        }

        /// <summary>
        /// The value of the key, or the default value when the dictionary is null or lacks the key.
        /// </summary>
        public static TValue GetValueByKey<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        {
            if (dictionary == null || key == null)
                return default;
            return dictionary.TryGetValue(key, out var value) ? value : default;
        }

        /// <summary>
        /// Merges two trees of nested dictionaries (objects of a JSON document) into a new one: keys of both are kept,
        /// nested dictionaries under the same key are merged, and otherwise the value of the second wins.
        /// </summary>
        public static Dictionary<string, object> MergeJsonObjectsDict(Dictionary<string, object> first, Dictionary<string, object> second)
        {
            var merged = new Dictionary<string, object>(first ?? new Dictionary<string, object>());
            if (second == null)
                return merged;

            foreach (var pair in second)
            {
                if (merged.TryGetValue(pair.Key, out var existing) && existing is Dictionary<string, object> existingObject && pair.Value is Dictionary<string, object> newObject)
                    merged[pair.Key] = MergeJsonObjectsDict(existingObject, newObject);
                else
                    merged[pair.Key] = pair.Value;
            }
            return merged;
        }

        /// <summary>
        /// Looks a string key up with the given comparison (the first matching key wins).
        /// </summary>
        public static bool TryGetValue<TValue>(this IDictionary<string, TValue> dictionary, string key, out TValue value, StringComparison comparison)
        {
            foreach (var pair in dictionary)
            {
                if (string.Equals(pair.Key, key, comparison))
                {
                    value = pair.Value;
                    return true;
                }
            }
            value = default;
            return false;
        }
    }
}
