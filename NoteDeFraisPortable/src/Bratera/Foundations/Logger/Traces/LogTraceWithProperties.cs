using System.Collections.Generic;

namespace Bratera.Foundations.Logger.Traces
{
    /// <summary>
    /// A trace that can hold custom properties.
    /// </summary>
    public abstract class LogTraceWithProperties : LogTrace, IWithProperties
    {
        /// <inheritdoc />
        public IDictionary<string, object> Properties { get; }

        /// <summary>
        /// Constructs a trace with custom properties.
        /// </summary>
        /// <param name="severityLevel">
        /// Trace severity.
        /// </param>
        /// <param name="properties">
        /// Custom properties.
        /// </param>
        public LogTraceWithProperties(
            LogSeverityLevel severityLevel=LogSeverityLevel.Information,
            IDictionary<string, object> properties=null)
        : base(severityLevel)
        {
            // A null argument becomes an empty dictionary, so Properties is never null. A
            // dictionary that is passed in is stored as is, not copied.
            Properties = properties ?? new Dictionary<string, object>();
        }
    }
}
