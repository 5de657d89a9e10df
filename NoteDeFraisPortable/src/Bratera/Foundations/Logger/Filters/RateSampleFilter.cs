namespace Bratera.Foundations.Logger.Filters
{
    using System;
    using Bratera.Foundations.Logger.Traces;

    /// <summary>
    /// Filter that randomly filters out log traces at a certain
    /// percentage rate.
    /// </summary>
    public class RateSampleFilter : ILoggerFilter
    {
        private readonly double _rate;
        private readonly Random _random;

        /// <summary>
        /// Constructs a new sampling filter at the given percentage
        /// rate.
        /// </summary>
        /// <param name="rate">
        /// A value between 0.0 and 1.0 that represents what percentage
        /// of all traces are kept. A rate of 0.0 means less traces will
        /// be logged, and a rate of 1.0 will log all traces.
        /// </param>
        public RateSampleFilter(double rate)
        {
            // Both ends are inclusive. A rate of 0.0 drops every trace, because NextDouble is
            // never below 0. A rate of 1.0 keeps every trace, because NextDouble is always below
            // 1.
            if (rate < 0.0 || rate > 1.0)
                throw new ArgumentException("Rate should be between 0.0 and 1.0");

            _rate = rate;
            // Each filter has its own Random instance, and it is used without locking.
            _random = new Random();
        }

        /// <inheritdoc />
        public bool? ShouldLogTrace(ILogTrace trace)
        {
            // Never returns null. For example, a rate of 0.25 keeps roughly one trace in four.
            return _random.NextDouble() < _rate;
        }
    }
}
