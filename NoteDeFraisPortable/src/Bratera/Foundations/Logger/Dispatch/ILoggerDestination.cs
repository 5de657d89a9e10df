using Bratera.Foundations.Logger.Traces;

namespace Bratera.Foundations.Logger.Dispatch
{
    /// <summary>
    /// Objects that represent destinations to which log traces can be dispatched, such as
    /// stdout, files, or SaaS services for log analytics.
    /// </summary>
    public interface ILoggerDestination
    {
        /// <summary>
        /// Logs a trace.
        /// </summary>
        /// <param name="trace">The trace to log.</param>
        void LogTrace(ILogTrace trace);
    }
}
