namespace Bratera.Foundations.Logger.Traces
{
    using System;

    /// <summary>
    /// Provides generic fields for log traces.
    /// </summary>
    public abstract class LogTrace : ILogTrace
    {
        /// <inheritdoc />
        public DateTime Timestamp { get; set; }

        /// <inheritdoc />
        public Type LogEmitterType { get; set; }

        /// <inheritdoc />
        public LogTraceContext Context { get; }
        
        /// <inheritdoc />
        public LogSeverityLevel SeverityLevel { get; }
        
        /// <inheritdoc />
        public abstract string Content { get; }

        /// <summary>
        /// Constructs a new <see cref="LogTrace"/> object.
        /// </summary>
        /// <param name="severityLevel">Severity of the log trace.</param>
        protected LogTrace(
            LogSeverityLevel severityLevel=LogSeverityLevel.Information)
        {
            // Each trace gets its own empty context, so initializers can fill it in without
            // affecting other traces. Context has no setter, so it is only ever mutated in place.
            Context = new LogTraceContext();
            SeverityLevel = severityLevel;
        }
    }
}
