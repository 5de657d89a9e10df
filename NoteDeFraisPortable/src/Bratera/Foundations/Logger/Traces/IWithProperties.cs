namespace Bratera.Foundations.Logger.Traces
{
    using System.Collections.Generic;

    /// <summary>
    /// Trace that exposes a collection of custom properties.
    /// </summary>
    public interface IWithProperties
    {
        /// <summary>
        /// Exposes a collection of custom properties that might be relevant
        /// for log analysis, which will taken into account by destinations.
        /// </summary>
        /// <example>
        /// A field in the JSON output could be a collection of custom properties.
        /// </example>
        IDictionary<string, object> Properties { get; }
    }
}
