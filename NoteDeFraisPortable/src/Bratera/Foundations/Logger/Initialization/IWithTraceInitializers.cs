namespace Bratera.Foundations.Logger.Initialization
{
    using System.Collections.Generic;
    
    /// <summary>
    /// Objects that support having <see cref="ILogTraceInitializer"/> objects attached to.
    /// </summary>
    public interface IWithTraceInitializers
    {
        /// <summary>
        /// The collection of attached <see cref="ILogTraceInitializer"/> objects attached
        /// to the object.
        /// </summary>
        IList<ILogTraceInitializer> TraceInitializers { get; }
    }
}
