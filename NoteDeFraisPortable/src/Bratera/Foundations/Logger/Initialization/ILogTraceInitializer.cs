namespace Bratera.Foundations.Logger.Initialization
{
    using Bratera.Foundations.Logger.Traces;

    /// <summary>
    /// Initializes the context of a log trace object given a <see cref="LogTraceContext"/> object
    /// containing general application context infomation.
    /// </summary>
    public interface ILogTraceInitializer
    {
        /// <summary>
        /// Initializes the context of the given trace.
        /// This method will be used to attach context metadata to log traces, such as the
        /// identifier of the operation that originated the trace emission.
        /// </summary>
        /// <param name="trace">The trace whose data should be modified.s</param>
        void Initialize(ILogTrace trace);

    }
}
