/*
 * Wraps another logger so that each trace must pass one filter before it is forwarded. Typed and
 * retyped views keep filtering because they reuse the same filter around the wrapped logger.
 */
namespace Bratera.Foundations.Logger
{
    using System;
    using Bratera.Foundations.Logger.Filters;
    using Bratera.Foundations.Logger.Traces;

    internal class FilterLoggerDecorator : ILogger
    {
        private readonly ILogger _decoratedLogger;
        private ILoggerFilter _filter;

        internal FilterLoggerDecorator(ILogger decoratedLogger, ILoggerFilter filter)
        {
            _decoratedLogger = decoratedLogger ?? throw new ArgumentNullException(nameof(decoratedLogger));
            _filter = filter ?? throw new ArgumentNullException(nameof(filter));
            EmitterType = decoratedLogger.EmitterType;
        }

        /// <summary>
        /// Used by typed views. It shares the other decorator's wrapped logger and filter and
        /// changes only the reported emitter type.
        /// </summary>
        protected FilterLoggerDecorator(Type emitterType, FilterLoggerDecorator otherLogger)
        {
            _decoratedLogger = otherLogger._decoratedLogger;
            _filter = otherLogger._filter;
            EmitterType = emitterType;
        }

        public Type EmitterType { get; }

        public void LogTrace(ILogTrace trace)
        {
            // A null opinion counts as consent, so only an explicit false drops the trace.
            if (_filter.ShouldLogTrace(trace) ?? true)
            {
                _decoratedLogger.LogTrace(trace);
            }
        }

        public ILogger<TEmitterType> AsLoggerFor<TEmitterType>() where TEmitterType : class
        {
            return new TypedFilterLoggerDecorator<TEmitterType>(this);
        }

        public ILogger AsLogger(Type emitterType = null)
        {
            // The wrapped logger is retyped first and then wrapped again with the same filter.
            return new FilterLoggerDecorator(_decoratedLogger.AsLogger(emitterType), _filter);
        }
    }
}
