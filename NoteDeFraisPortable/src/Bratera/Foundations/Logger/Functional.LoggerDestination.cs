namespace Bratera.Foundations.Logger
{
    using System;
    using Bratera.Foundations.Logger.Dispatch;

    /// <summary>
    /// Extension methods for <see cref="IWithDestinations"/> objects
    /// </summary>
    public static class IWithDestinationsExtensions
    {
        /// <summary>
        /// Appends a <see cref="ILoggerDestination"/> object to the collection of destinations.
        /// </summary>
        public static T AddDestination<T>(this T withDestinations, ILoggerDestination destination)
            where T : IWithDestinations
        {
            // A null destination is rejected before anything is added, so the list never gains a
            // null entry.
            withDestinations.Destinations.Add(destination ?? throw new ArgumentNullException(nameof(destination)));

            return withDestinations;
        }

        /// <summary>
        /// Appends a <see cref="ILoggerDestination"/> object to the collection of destinations, while allowing its configuration.
        /// </summary>
        public static TWithDestination AddDestination<TWithDestination, TDestination>(this TWithDestination withDestinations, TDestination destination, Action<TDestination> configureDestination=null)
            where TWithDestination : IWithDestinations
            where TDestination : class, ILoggerDestination
        {
            // Checks for null before the configuration delegate runs, so the delegate never
            // receives null.
            if (destination == null)
                throw new ArgumentNullException(nameof(destination));

            // Configuration runs before the destination is added. If the delegate throws, the
            // destination is never added.
            configureDestination?.Invoke(destination);
            withDestinations.Destinations.Add(destination);

            // Returns the same object so that calls can be chained.
            return withDestinations;
        }
    }
}
