using System;
using System.Collections.Generic;
using System.Linq;

namespace Bratera.Foundations.DotNetExtensions
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// True for a null sequence and for one without elements.
        /// </summary>
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> enumerable)
        {
            return enumerable == null || !enumerable.Any();
        }

        /// <summary>
        /// The same elements in the same order (two null sequences are equal).
        /// </summary>
        public static bool IsEqualTo<T>(this IEnumerable<T> first, IEnumerable<T> second)
        {
            if (first == null || second == null)
                return first == null && second == null;
            return first.SequenceEqual(second);
        }

        /// <summary>
        /// The elements of the first sequence, then those of the second (a null sequence counts as empty).
        /// </summary>
        public static IEnumerable<T> ConcatList<T>(this IEnumerable<T> first, IEnumerable<T> second)
        {
            return (first ?? Enumerable.Empty<T>()).Concat(second ?? Enumerable.Empty<T>());
        }
    
        /// <summary>
        /// True when every element of the other sequence is in this one (always for an empty or null other).
        /// </summary>
        public static bool ContainsAllItemsOf<T>(this IEnumerable<T> enumerable, IEnumerable<T> other)
        {
            var items = new HashSet<T>(enumerable);
            return other == null || other.All(items.Contains);
        }

        /// <summary>
        /// The length elements of the array starting at index.
        /// </summary>
        public static T[] SubArray<T>(this T[] array, int index, int length)
        {
            var result = new T[length];
            Array.Copy(array, index, result, 0, length);
            return result;
        }
    }
}
