namespace Bratera.Foundations.Logger
{
    using System;
    using Bratera.Foundations.Logger.Initialization;

    /// <summary>
    /// Extension methods for <see cref="IWithTraceInitializers"/>.
    /// </summary>
    public static class IWithTraceInitializersExtensions
    {
        /// <summary>
        /// Appends a <see cref="ILogTraceInitializer"/> object to the collection of initializers.
        /// </summary>
        /// <typeparam name="T">The <see cref="IWithTraceInitializers"/> to extend.</typeparam>
        /// <param name="withTraceInitializers">The object to extend.</param>
        /// <param name="traceInitializer">The initializer to add.</param>
        /// <returns>The same object with the appended initializer.</returns>
        public static T AddTraceInitializer<T>(
            this T withTraceInitializers,
            ILogTraceInitializer traceInitializer)
            where T : IWithTraceInitializers
        {
            // Null initializers are rejected here, so any code that walks the list can rely on
            // every entry being non-null.
            withTraceInitializers.TraceInitializers.Add(traceInitializer ?? throw new ArgumentNullException(nameof(traceInitializer)));

            return withTraceInitializers;
        }
    }
}
