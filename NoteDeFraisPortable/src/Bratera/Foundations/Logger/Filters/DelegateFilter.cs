namespace Bratera.Foundations.Logger.Filters
{
    using System;
    using Bratera.Foundations.Logger.Traces;

    /// <summary>
    /// A log filter made from a delegate.
    /// </summary>
    public class DelegateFilter : ILoggerFilter
    {
        /// <summary>
        /// May return null to abstain, and the caller decides what that means.
        /// </summary>
        private readonly Func<ILogTrace, bool?> filterMethod;

        /// <summary>
        /// Constructs a new <see cref="DelegateFilter" /> using
        /// a filter delegate.
        /// </summary>
        /// <param name="filterMethod">
        /// Method that determines whether a trace should be logged.
        /// </param>
        public DelegateFilter(Func<ILogTrace, bool?> filterMethod)
        {
            // Fails at construction, so a missing delegate is not discovered only when the first
            // trace is checked.
            this.filterMethod = filterMethod ?? throw new ArgumentNullException(nameof(filterMethod));
        }

        /// <inheritdoc />
        public bool? ShouldLogTrace(ILogTrace trace)
        {
            return this.filterMethod(trace);
        }
    }
}
