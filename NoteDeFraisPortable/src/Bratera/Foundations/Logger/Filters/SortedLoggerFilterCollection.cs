/*
 * Holds filters keyed by a numeric priority and decides on a trace by asking them from the lowest
 * priority value upward. The first definite answer wins. Each priority holds at most one filter,
 * but one filter instance may sit under several priorities.
 */
namespace Bratera.Foundations.Logger.Filters
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Bratera.Foundations.Logger.Traces;

    /// <summary>
    /// Keeps a collection of filters to be checked against traces. 
    /// </summary>
    public class SortedLoggerFilterCollection : ILoggerFilterCollection
    {
        /// <summary>
        /// SortedList keeps its keys ascending, so index access and enumeration both start at the
        /// lowest value, which is consulted first.
        /// </summary>
        private readonly SortedList<double, ILoggerFilter> filters = new SortedList<double, ILoggerFilter>();
        
        /// <inheritdoc />
        public IEnumerator<(double, ILoggerFilter)> GetEnumerator() => filters.Select(p => (p.Key, p.Value)).GetEnumerator();

        /// <inheritdoc />
        public (double,ILoggerFilter) this[int index] => (filters.Keys[index], filters.Values[index]);

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <inheritdoc />
        public int Count => filters.Count;

        /// <inheritdoc />
        public void Clear()
        {
            filters.Clear();
        }

        /// <inheritdoc />
        public void Add(double priorityLevel, ILoggerFilter filter)
        {
            if (filter == null)
                throw new ArgumentNullException(nameof(filter));

            // SortedList throws ArgumentException on a duplicate key. It is rethrown with the
            // priority in the message, for example when adding twice at 1.5.
            try
            {
                filters.Add(priorityLevel, filter);
            }
            catch (ArgumentException ex)
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.InvariantCulture, "A filter with priority level {0} already exists in the collection.", priorityLevel),
                    ex);
            }
        }

        /// <inheritdoc />
        public void Remove(double filterPriorityLevel)
        {
            filters.Remove(filterPriorityLevel);
        }

        /// <inheritdoc />
        public void Remove(ILoggerFilter filter)
        {
            if (filter == null)
                throw new ArgumentNullException(nameof(filter));

            // Keys are copied to an array first, because removing entries while enumerating the
            // list would throw. Each priority holding this same instance is removed.
            foreach (var priorityLevel in filters
                                        .Where(p => p.Value == filter)
                                        .Select(p => p.Key)
                                        .ToArray())
            {
                filters.Remove(priorityLevel);
            }
        }

        /// <inheritdoc />
        public bool ShouldLogTrace(ILogTrace trace)
        {
            if(trace == null)
                throw new ArgumentNullException(nameof(trace));
            
            // Select is lazy, so filters after the first non-null opinion are never called.
            // Opinions null, false, true at priorities 1, 2, 3 give false. An empty collection
            // gives true, and so do all-null opinions.
            return filters.Values
                    .Select(filter => filter.ShouldLogTrace(trace))
                    .FirstOrDefault(opinion => opinion.HasValue) ?? true;
        }
    }

}
