namespace Bratera.Foundations.Logger
{
    using Bratera.Foundations.Logger.Filters;

    /// <summary>
    /// Provides useful extension methods for <see cref="IWithFilters"/> objects.
    /// </summary>
    public static class IWithFiltersExtensions
    {
        /// <summary>
        /// Attaches a <see cref="ILoggerFilter"/> to an object with the given priority level.
        /// Filter collections are ordered by priority level, lower values first.
        /// </summary>
        public static T AddFilter<T>(
            this T withFilters, 
            double priorityLevel,
            ILoggerFilter filter)
            where T: IWithFilters
        {
            // The collection decides ordering and duplicates. The sorted collection rejects a
            // priority level that is already in use, and a null filter throws.
            withFilters.Filters.Add(priorityLevel, filter);

            return withFilters;
        }
    }
}
