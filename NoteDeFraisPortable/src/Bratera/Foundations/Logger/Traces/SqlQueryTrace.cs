namespace Bratera.Foundations.Logger.Traces
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Log trace for SQL queries executed by the application.
    /// </summary>
    public class SqlQueryTrace : LogTraceWithProperties
    {
        /// <summary>
        /// Constructs an <see cref="SqlQueryTrace"/> object. 
        /// </summary>
        /// <param name="query"><inheritdoc cref="Query"/></param>
        /// <param name="success"><inheritdoc cref="Success"/></param>
        /// <param name="duration"><inheritdoc cref="Duration"/></param>
        /// <param name="severityLevel">Trace log severity.</param>
        /// <param name="properties">Custom properties.</param>
        public SqlQueryTrace(
            string query,
            bool success,
            TimeSpan duration,
            LogSeverityLevel severityLevel,
            IDictionary<string, object> properties=null)
        : base(
            severityLevel,
            properties)
        {
            // Nothing is validated, so a null query or a negative duration is stored as given.
            Query = query;
            Success = success;
            Duration = duration;
        }

        /// <summary>
        /// <inheritdoc cref="SqlQueryTrace(string, bool, TimeSpan, LogSeverityLevel, IDictionary{string, object})"/>
        /// </summary>
        public string Query { get; set; }

        /// <summary>
        /// <inheritdoc cref="SqlQueryTrace(string, bool, TimeSpan, LogSeverityLevel, IDictionary{string, object})"/>
        /// </summary>
        public bool Success { get; set; }

        /// <summary>
        /// <inheritdoc cref="SqlQueryTrace(string, bool, TimeSpan, LogSeverityLevel, IDictionary{string, object})"/>
        /// </summary>
        public TimeSpan Duration { get; set; }

        /// <summary>
        /// <inheritdoc />
        /// This value is the <see cref="Query"/>.
        /// </summary>
        public override string Content => Query;
    }
}
