using System;
using System.Collections.Generic;

namespace Bratera.Foundations.DotNetExtensions
{
    public static class ListExtensions
    {
        /// <summary>
        /// True when every item and the one after it satisfy isInOrder(item, next); an empty or
        /// one-item list is sorted.
        /// </summary>
        public static bool IsSortedList<T>(this IList<T> list, Func<T, T, bool> isInOrder)
        {
            for (int i = 0; i + 1 < list.Count; i++)
            {
                if (!isInOrder(list[i], list[i + 1]))
                    return false;
            }
            return true;
        }
    }
}
