namespace Bratera.Foundations.Logger.Traces
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Log trace for web requests served by the application.
    /// </summary>
    public class RequestTrace : LogTraceWithProperties
    {
        /// <summary>
        /// Constructs a default request trace.
        /// </summary>
        public RequestTrace()
        : base(LogSeverityLevel.Information)
        {
        }

        /// <summary>
        /// Constructs a new <see cref="RequestTrace"/> object.
        /// </summary>
        /// <param name="name"><inheritdoc cref="Name"/></param>
        /// <param name="httpMethod"><inheritdoc cref="HttpMethod"/></param>
        /// <param name="url"><inheritdoc cref="Url"/></param>
        /// <param name="severityLevel">Log trace severity.</param>
        /// <param name="properties">Custom properties.</param>
        public RequestTrace(
            string name,
            string httpMethod,
            string url,
            LogSeverityLevel severityLevel=LogSeverityLevel.Information,
            IDictionary<string, object> properties=null)
        : base(severityLevel, properties)
        {
            // Only these three fields come from the constructor. The remaining request fields must
            // be set through their properties afterwards.
            Name = name;
            HttpMethod = httpMethod;
            Url = url;
        }

        /// <summary>
        /// <inheritdoc cref="RequestTrace(string, string, string, LogSeverityLevel, IDictionary{string, object})"/>
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// <inheritdoc cref="RequestTrace(string, string, string, LogSeverityLevel, IDictionary{string, object})"/>
        /// </summary>
        public string HttpMethod { get; set; }

        /// <summary>
        /// <inheritdoc cref="RequestTrace(string, string, string, LogSeverityLevel, IDictionary{string, object})"/>
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// Response code produced by the request.
        /// </summary>
        public string ResponseCode { get; set; }

        /// <summary>
        /// Whether the request was successful.
        /// </summary>
        public bool? Success { get; set; }

        /// <summary>
        /// Duration it took to serve the request.
        /// </summary>
        public TimeSpan Duration { get; set; }

        /// <summary>
        /// Body of the request.
        /// </summary>
        public string RequestBody { get; set; }

        /// <summary>
        /// Body of the response.
        /// </summary>
        public string ResponseBody { get; set; }

        /// <summary>
        /// <inheritdoc />
        /// This is the same value as <see cref="Name"/>.
        /// </summary>
        public override string Content => Name;
    }
}
