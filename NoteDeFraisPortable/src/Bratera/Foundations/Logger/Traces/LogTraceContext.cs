namespace Bratera.Foundations.Logger.Traces
{
    /// <summary>
    /// Provides metadata about the trace context, which can be used
    /// for grouping traces across the application.
    /// </summary>
    public class LogTraceContext
    {
        /// <summary>
        /// Identifier of the current operation being logged.
        /// </summary>
        public string OperationId { get; set; }

        /// <summary>
        /// Name of the current operation being logged.
        /// </summary>
        public string OperationName { get; set; }

        /// <summary>
        /// Identifier of the user performing the operation being logged.
        /// </summary>
        public string UserId { get; set; }

        /// <summary>
        /// E-mail of the user performing the operation being logged.
        /// </summary>
        public string UserMail { get; set; }
    }
}
