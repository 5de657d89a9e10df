namespace Bratera.Foundations.Logger
{
    using System;
    using Bratera.Foundations.Logger.Filters;
    using Bratera.Foundations.Logger.Traces;
    

    /// <summary>
    /// Provides extension methods for <see cref="ILogger"/> for sampling.
    /// </summary>
    public static class LoggerSamplerExtensions
    {
        /// <summary>
        /// Applies rate-based sampling with the given sampling rate.
        /// </summary>
        /// <param name="logger">The decorated <see cref="ILogger"/>.</param>
        /// <param name="rate">
        /// A value between 0.0 and 1.0 that represents what percentage of all traces are kept.
        /// A rate of 0.0 means less traces will be logged, and a rate of 1.0 will log all traces.</param>
        /// <returns>The decorated logger that will apply sampling.</returns>
        public static ILogger WithRateSampling(this ILogger logger, double rate)
        {
            // Wraps the logger instead of changing it, so the original logger still logs every
            // trace. Rates outside 0.0 to 1.0 throw when the filter is constructed.
            return new FilterLoggerDecorator(
                logger,
                new RateSampleFilter(rate));
        }

        /// <summary>
        /// Applies conditional condition-base sampling for log traces.
        /// </summary>
        /// <param name="logger">The decorated <see cref="ILogger"/>.</param>
        /// <param name="condition">A conditional predicate used to determined if a log trace should be committed.
        /// A trace can either be accepted, rejected, or no opinion. I.E.: the method can return <c>true</c>,
        /// <c>false</c>, or <c>null</c>.</param>
        /// <returns>The decorated logger that will apply sampling.</returns>
        public static ILogger WithConditionalSampling(
            this ILogger logger,
            Func<ILogTrace, bool?> condition)
        {
            // A null result from the condition lets the trace through, because the decorator
            // treats no opinion as acceptance. Only false drops the trace. A null condition
            // throws.
            return new FilterLoggerDecorator(
                logger,
                new DelegateFilter(condition));
        }
    }
}
