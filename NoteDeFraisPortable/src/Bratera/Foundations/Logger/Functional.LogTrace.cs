namespace Bratera.Foundations.Logger
{
    using System;
    using System.Collections.Generic;
    using Traces;

    /// <summary>
    /// Provides extension methods for logging traces via an <see cref="ILogger"/>.
    /// </summary>
    public static class LogTraceMethods
    {
        /// <summary>
        /// Logs an existing <see cref="EventTrace"/>.
        /// </summary>
        public static void LogEvent(this ILogger logger, EventTrace eventTrace)
        {
            // Goes straight to LogTrace. The typed overload only gives callers a specific entry
            // point and adds no behaviour of its own.
            logger.LogTrace(eventTrace);
        }

        /// <summary>
        /// Constructs and logs a new <see cref="EventTrace"/>.
        /// </summary>
        public static void LogEvent(this ILogger logger,
            string eventSource,
            string action,
            string objectName,
            LogSeverityLevel severityLevel = LogSeverityLevel.Information,
            IDictionary<string, object> properties = null)
        {
            // The trace is built here, so its Context is a fresh empty object. Timestamp and
            // LogEmitterType are not set by this method.
            logger.LogTrace(new EventTrace(eventSource, action, objectName, severityLevel, properties));
        }

        /// <summary>
        /// Logs an existing <see cref="ExceptionTrace"/>. 
        /// </summary>
        public static void LogException(this ILogger logger, ExceptionTrace exceptionTrace)
        {
            logger.LogTrace(exceptionTrace);
        }

        /// <summary>
        /// Constructs and logs a new <see cref="ExceptionTrace"/>.
        /// </summary>
        public static void LogException(
            this ILogger logger,
            Exception exception,
            LogSeverityLevel severityLevel = LogSeverityLevel.Error,
            IDictionary<string, object> properties = null)
        {
            // Error is the default severity here, while the other constructing overloads default
            // to Information.
            logger.LogTrace(new ExceptionTrace(exception, severityLevel, properties));
        }
        
        /// <summary>
        /// Logs an existing <see cref="MessageTrace"/>.
        /// </summary>
        public static void LogMessage(this ILogger logger, MessageTrace messageTrace)
        {
            logger.LogTrace(messageTrace);
        }

        /// <summary>
        /// Constructs and logs a new <see cref="MessageTrace"/>.
        /// Convenience method that's equivalent to constructing a <see cref="MessageTrace"/> with the same
        /// constructor and logging it.
        /// </summary>
        public static void LogMessage(
            this ILogger logger,
            string message,
            LogSeverityLevel severityLevel,
            IDictionary<string, object> properties = null)
        {
            // Shared by the severity shortcuts below, which differ only in the level they pass in.
            logger.LogTrace(new MessageTrace(message, severityLevel, properties));
        }

        /// <summary>
        /// Logs a new <see cref="MessageTrace"/> with debug severity.
        /// Equivalent to <c>LogMessage(ILogger, string, LogSeverityLevel.Debug)</c>.
        /// </summary>
        public static void LogDebug(this ILogger logger,
            string message,
            IDictionary<string, object> properties = null)
        {
            LogMessage(logger, message, LogSeverityLevel.Debug, properties);
        }

        /// <summary>
        /// Logs a new <see cref="MessageTrace"/> with information severity.
        /// Equivalent to <c>LogMessage(ILogger, string, LogSeverityLevel.Information)</c>.
        /// </summary>
        public static void LogInformation(
            this ILogger logger,
            string message,
            IDictionary<string, object> properties = null)
        {
            LogMessage(logger, message, LogSeverityLevel.Information, properties);
        }

        /// <summary>
        /// Logs a new <see cref="MessageTrace"/> with warning severity.
        /// Equivalent to <c>LogMessage(ILogger, string, LogSeverityLevel.Warning)</c>.
        /// </summary>
        public static void LogWarning(
            this ILogger logger,
            string message,
            IDictionary<string, object> properties = null)
        {
            LogMessage(logger, message, LogSeverityLevel.Warning, properties);
        }

        /// <summary>
        /// Logs a new <see cref="MessageTrace"/> with error severity.
        /// Equivalent to <c>LogMessage(ILogger, string, LogSeverityLevel.Error)</c>.
        /// </summary>
        public static void LogError(
            this ILogger logger,
            string message,
            IDictionary<string, object> properties = null)
        {
            LogMessage(logger, message, LogSeverityLevel.Error, properties);
        }
        
        /// <summary>
        /// Logs an existing <see cref="RequestTrace"/>.
        /// </summary>
        public static void LogRequest(this ILogger logger, RequestTrace requestTrace)
        {
            logger.LogTrace(requestTrace);
        }

        /// <summary>
        /// Constructs and logs a new <see cref="RequestTrace"/>. 
        /// </summary>
        public static void LogRequest(this ILogger logger,
            string name,
            string httpMethod,
            string url,
            LogSeverityLevel severityLevel = LogSeverityLevel.Information,
            IDictionary<string, object> properties = null)
        {
            // Only the name, method and URL are set. ResponseCode, Success, Duration and the
            // bodies stay at their defaults, so for example Success stays null and Duration stays
            // zero.
            logger.LogTrace(new RequestTrace(name, httpMethod, url, severityLevel, properties));
        }

        /// <summary>
        /// Logs an existing <see cref="SqlQueryTrace"/>.
        /// </summary>
        public static void LogSqlQuery(this ILogger logger, SqlQueryTrace queryTrace)
        {
            logger.LogTrace(queryTrace);
        }

        /// <summary>
        /// Constructs and logs a new <see cref="SqlQueryTrace"/>.
        /// </summary>
        public static void LogSqlQuery(this ILogger logger,
            string query,
            bool success,
            TimeSpan duration,
            LogSeverityLevel severityLevel = LogSeverityLevel.Information,
            IDictionary<string, object> properties = null)
        {
            // The duration is given by the caller and is not measured. Success is a required,
            // non-nullable bool, unlike on RequestTrace.
            logger.LogTrace(new SqlQueryTrace(query, success, duration, severityLevel, properties));
        }
    }
}
