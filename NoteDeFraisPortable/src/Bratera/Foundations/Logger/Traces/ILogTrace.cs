namespace Bratera.Foundations.Logger.Traces
{
    using System;

    /// <summary>
    /// Contains metadata regarding the origin of the <see cref="ILogger"/>, the context of the
    /// logger, and an indication of the entry's severity.
    /// </summary>
    public interface ILogTrace
    {
        /// <summary>
        /// Time at which the log trace was emitted.
        /// </summary>
        DateTime Timestamp { get; set; }

        /// <summary>
        /// General type of the logger. This value correlates with <see cref="ILogger.EmitterType"/>
        /// if the log trace was emitted with an <see cref="ILogger"/> object.
        /// </summary>
        Type LogEmitterType { get; set; }

        /// <summary>
        /// The context of the logger.
        /// </summary>
        LogTraceContext Context { get; }

        /// <summary>
        /// The severity level of the log trace, used
        /// to filter certain traces.
        /// </summary>
        LogSeverityLevel SeverityLevel { get; }
        
        /// <summary>
        /// The content of the log.
        /// </summary>
        string Content { get; }
    }
}
