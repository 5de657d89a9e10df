namespace Bratera.Foundations.Logger
{
    /// <summary>
    /// Log trace severity levels.
    /// </summary>
    public enum LogSeverityLevel
    {
        /// <summary>
        /// Debug severity. Traces with this severity level don't have major repercussions
        /// in the running of the application.
        /// </summary>
        Debug,

        /// <summary>
        /// Information severity. Traces in this level might be useful when trying to
        /// troubleshoot unwanted application behaviors.
        /// </summary>
        Information,

        /// <summary>
        /// Warning severity. The alerts of this level are important to see how the
        /// application is behaving in production environments, particularly issues that
        /// might affect the users.
        /// </summary>
        Warning,

        /// <summary>
        /// Error severity. Traces logged with a high error level should indicate alarming
        /// behaviors in production environments.
        /// </summary>
        Error
    }
}
