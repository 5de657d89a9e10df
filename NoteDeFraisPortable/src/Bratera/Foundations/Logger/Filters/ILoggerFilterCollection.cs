namespace Bratera.Foundations.Logger.Filters
{
    using System.Collections.Generic;
    using Bratera.Foundations.Logger.Traces;

    /// <summary>
    /// Keeps a collection of filters to be checked against traces. Filters are prioritized
    /// by a priority level, determining the order in which the logger will check filters
    /// against a trace.
    /// </summary>
    public interface ILoggerFilterCollection : 
        IReadOnlyList<(double priorityLevel, ILoggerFilter filter)>
    {
        /// <summary>
        /// Removes all filters from the collection.
        /// </summary>
        void Clear();

        /// <summary>
        /// Adds a filter with the given priority level.
        /// </summary>
        /// <param name="priorityLevel">
        /// Priority level of the filter. Lower values mean higher filter prioritization.
        /// </param>
        /// <param name="filter">Filter to be added.</param>
        void Add(double priorityLevel, ILoggerFilter filter);

        /// <summary>
        /// Removes a filter from the collection, from its priority level.
        /// </summary>
        /// <param name="filterPriorityLevel">
        /// The priority level of the filter to be removed.
        /// </param>
        void Remove(double filterPriorityLevel);

        /// <summary>
        /// Removes a filter from the collection, regardless of its
        /// priority level.
        /// </summary>
        /// <param name="filter">Filter to be removed.</param>
        void Remove(ILoggerFilter filter);

        /// <summary>
        /// Asks the filters in the collection whether the given log trace should
        /// be logged.
        /// </summary>
        /// <param name="trace">The trace to be analyzed.</param>
        /// <returns>
        /// Whether or not the trace should be logged.
        /// </returns>
        bool ShouldLogTrace(ILogTrace trace);
    }
}
