namespace Bratera.Foundations.Logger
{
    using System;
    using Bratera.Foundations.Logger.Traces;

    /// <summary>
    /// Provides logging capabilities for applications.
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// The type of the logger, denoting its origin.
        /// </summary>
        Type EmitterType { get; }

        /// <summary>
        /// Gets a generic <see cref="ILogger{TEmitterType}"/> object for the same application
        /// settings.
        /// </summary>
        /// <typeparam name="TEmitterType">Type that branded the logger.</typeparam>
        /// <returns>A typed logger object.</returns>
        ILogger<TEmitterType> AsLoggerFor<TEmitterType>() where TEmitterType : class;

        /// <summary>
        /// Gets a simple <see cref="ILogger"/> object for the same application
        /// settings, without a typed emitter.
        /// </summary>
        /// <param name="emitterType">
        /// Type of the returned <see cref="ILogger.EmitterType"/>.
        /// </param>
        /// <returns>A simple logger object for the same settings.</returns>
        ILogger AsLogger(Type emitterType=null);

        /// <summary>
        /// Logs a log trace.
        /// </summary>
        /// <param name="trace">The trace to be logged.</param>
        void LogTrace(ILogTrace trace);
    }

    /// <summary>
    /// A strongly-typed logger, which takes a type parameter to brand it.
    /// </summary>
    /// <typeparam name="TEmitter">
    /// Emitter type, or logger brand. This value will be used to set
    /// the <see cref="ILogger.EmitterType"/> property.
    /// </typeparam>
    public interface ILogger<TEmitter> : ILogger
    where TEmitter : class
    {
    }
}
