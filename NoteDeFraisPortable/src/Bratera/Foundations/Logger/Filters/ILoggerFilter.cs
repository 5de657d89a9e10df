namespace Bratera.Foundations.Logger.Filters
{
    using Bratera.Foundations.Logger.Traces;

    /// <summary>
    /// A filter that can determine whether an ILogTrace should be logged.
    /// </summary>
    public interface ILoggerFilter
    {
        /// <summary>
        /// Determines whether or not the trace should be logged.
        /// </summary>
        /// <param name="trace">Trace to be analyzed.</param>
        /// <returns>One of the three nullable boolean values:
        /// <c>true</c> if the filter certifies the trace should be logged
        /// <c>false</c> if the trace should be discarded
        /// <c>null</c> if the filter has no opinion.</returns>
        bool? ShouldLogTrace(ILogTrace trace);
    }
}
