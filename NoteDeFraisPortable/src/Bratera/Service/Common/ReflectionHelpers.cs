/*
 * Copies property values by name from one object onto another, possibly of a different type, using
 * reflection over the static types T and Y.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Bratera.Service.Common
{
    public static class ReflectionHelpers
    {
        /// <summary>
        /// Only properties that are readable and writable on both types are copied, and
        /// propertiesToIgnore is matched against the target's names. Values are copied as is, so a
        /// same-named property of an incompatible type makes SetValue throw.
        /// </summary>
        public static void MemberwiseUpdateUsing<T, Y>(this Y objToUpdate, T sourceObj, IList<string> propertiesToIgnore = null) where T : class where Y : class
        {
            var fromType = typeof(Y);
            var fromProperties = fromType.GetRuntimeProperties()
                                         .Where(p => p.CanRead && p.CanWrite)
                                         .Where(p => propertiesToIgnore == null || !propertiesToIgnore.Contains(p.Name))
                                         .ToDictionary(p => p.Name, p => p);

            // Despite the names, fromProperties belongs to the target (Y) and toProperty to the
            // source (T).
            foreach (var toProperty in typeof(T).GetRuntimeProperties())
            {
                PropertyInfo fromProperty;
                if (toProperty.CanRead && toProperty.CanWrite && fromProperties.TryGetValue(toProperty.Name, out fromProperty))
                {
                    fromProperty.SetValue(objToUpdate, toProperty.GetValue(sourceObj));
                }
            }
        }
    }
}
