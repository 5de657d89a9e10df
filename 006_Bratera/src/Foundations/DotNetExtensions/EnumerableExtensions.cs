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
        /// The elements of the first sequence, then those of the second.
        /// </summary>
        public static IEnumerable<T> ConcatList<T>(this IEnumerable<T> first, IEnumerable<T> second)
        {
            return first.Concat(second);
        }
    }
}
