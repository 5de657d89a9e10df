namespace Bratera.Foundations.Logger.Traces
{
    using System.Collections.Generic;

    /// <summary>
    /// Log trace that is simply a string message.
    /// </summary>
    public class MessageTrace : LogTraceWithProperties
    {
        /// <summary>
        /// Creates a <see cref="MessageTrace"/> object.
        /// </summary>
        /// <param name="message">Message to be logged.</param>
        /// <param name="severityLevel">Severity of the message.</param>
        /// <param name="properties">Custom properties.</param>
        public MessageTrace(
            string message,
            LogSeverityLevel severityLevel,
            IDictionary<string, object> properties=null)
        : base(severityLevel, properties)
        {
            // Can be null, in which case Content is also null.
            Message = message;
        }

        /// <summary>
        /// <inheritdoc cref="MessageTrace(string, LogSeverityLevel, IDictionary{string, object})"/>
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// <inheritdoc />
        /// This value is the same as <see cref="Message"/>.
        /// </summary>
        public override string Content => Message;
    }
}
