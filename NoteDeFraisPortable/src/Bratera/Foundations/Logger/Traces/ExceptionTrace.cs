namespace Bratera.Foundations.Logger.Traces
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Log trace that records exceptions that occurred in the code and
    /// are logged.
    /// </summary>
    public class ExceptionTrace : LogTraceWithProperties
    {
        /// <summary>
        /// Constructs an <see cref="ExceptionTrace"/> object.
        /// </summary>
        /// <param name="exception">
        /// Exception that was thrown.
        /// </param>
        /// <param name="severityLevel">
        /// Log severity.
        /// </param>
        /// <param name="properties">
        /// Custom properties.
        /// </param>
        public ExceptionTrace(
            Exception exception,
            LogSeverityLevel severityLevel,
            IDictionary<string, object> properties = null)
            : base(severityLevel, properties)
        {
            // Not checked for null.
            Exception = exception;
        }

        /// <summary>
        /// <inheritdoc
        ///     cref="ExceptionTrace(Exception, LogSeverityLevel, IDictionary{string, object})"/>
        /// </summary>
        public Exception Exception { get; set; }

        /// <summary>
        /// <inheritdoc />
        /// This value is the <see cref="Exception"/>'s message.
        /// </summary>
        public override string Content => Exception.Message;
    }
}
