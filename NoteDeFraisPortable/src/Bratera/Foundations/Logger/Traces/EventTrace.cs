namespace Bratera.Foundations.Logger.Traces
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Log trace for events that take place within the application.
    /// </summary>
    public class EventTrace : LogTraceWithProperties
    {
        /// <summary>
        /// Constructs a new <see cref="EventTrace"/> object.
        /// </summary>
        /// <param name="eventSource">
        /// Name of the source of the event. This should be an identifier that
        /// helps discern where the event originated, such as the class or namespace.
        /// </param>
        /// <param name="action">
        /// The action that originated the event.
        /// </param>
        /// <param name="objectName">
        /// The name of the object that was the object of the event.
        /// </param>
        /// <param name="severityLevel">
        /// Severity of the event.
        /// </param>
        /// <param name="properties">
        /// Custom properties.
        /// </param>
        public EventTrace(
            string eventSource,
            string action,
            string objectName,
            LogSeverityLevel severityLevel,
            IDictionary<string,object> properties=null)
        : base(severityLevel, properties)
        {
            // None of the three parts is validated, so null or empty values are kept.
            EventSource = eventSource;
            Action = action;
            ObjectName = objectName;
        }
        
        /// <summary>
        /// <inheritdoc cref="EventTrace(string, string, string, LogSeverityLevel, IDictionary{string,object})"/>
        /// </summary>
        public string EventSource { get; set; }

        /// <summary>
        /// <inheritdoc cref="EventTrace(string, string, string, LogSeverityLevel, IDictionary{string,object})"/>
        /// </summary>
        public string Action { get; set; }

        /// <summary>
        /// <inheritdoc cref="EventTrace(string, string, string, LogSeverityLevel, IDictionary{string,object})"/>
        /// </summary>
        public string ObjectName { get; set; }

        /// <summary>
        /// <inheritdoc />
        /// The value is the <see cref="EventSource"/> followed by the 
        /// <see cref="Action"/> and finally the object name, delimited by
        /// dots.
        /// </summary>
        public override string Content => $"{EventSource}.{Action}.{ObjectName}";
    }
}
