/*
 * Keeps the first element for each distinct key, in the order GroupBy first meets each key; input
 * for which IsNullOrEmpty is true is returned unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Bratera.Foundations.DotNetExtensions.Deprecated
{
    public static class DeprecatedExtensions
    {
        public static IEnumerable<T> DistinctBy<T, U>(this IEnumerable<T> enumerable, Func<T, U> property)
        {
            return enumerable.IsNullOrEmpty() ? enumerable : enumerable.GroupBy(property).Select(e => e.First());
        }
    }
}
